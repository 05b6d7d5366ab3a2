using System;

namespace TelsaVio.Communication.Messages.Client.Win
{
    /// <summary>
    /// Each later message type derives from this one, so a receiver can read any newer message
    /// through a reference to an older type.
    /// </summary>
    [Serializable]
    public class ClientInfoCMSG : BaseCMSG
    {
        /// <summary> supr features versions, structure changed 17.07.2024 </summary>
        public string WinClientVersion = "", DatabaseVersion = "", AssembliesList = "", SynchronizerLink = "", DownloaderLink = "",
            DataVersion = "", DataTeritory = "";
        public int SalesDbVersion;
        /// <summary>
        /// Null when nothing was filled; receivers must allow for a missing array.
        /// </summary>
        public SyncEntityInfo[] SyncEntityInfos;
        public SyncEntityInfo[] OwnedSyncEntityInfos;
        /// <summary> Fill on sync final </summary>
        public SyncPackResult[] SyncPackResults;
        /// <summary> It was missing for UPLOAD DATA feature, fill SupportClientInfo with activation info</summary>
        public Guid ClientId = Guid.Empty;

        /// <summary>
        /// Also reused by SyncInfoCMSG, so changing its fields changes both message types.
        /// </summary>
        [Serializable]
        public class SyncEntityInfo
        {
            /// <summary>
            /// A plain int, not an enum, so values the receiver does not know still deserialize.
            /// </summary>
            public int BeType;
            public DateTime DateChangeLast;
            /// <summary>
            /// The parameterless constructor leaves BeType at 0 and DateChangeLast at
            /// DateTime.MinValue.
            /// </summary>
            public SyncEntityInfo() { }
            public SyncEntityInfo(int pBeType, DateTime pDateChangeLast)
            {
                this.BeType = pBeType; this.DateChangeLast = pDateChangeLast;
            }
        }
        [Serializable]
        public class SyncPackResult
        {
            /// <summary>
            /// Guid.Empty here means the result is tied to no pack.
            /// </summary>
            public Guid SyPaId;
            public bool Success;
            public SyncPackResult() { }
            public SyncPackResult(Guid pSyPaId, bool pSuccess)
            {
                this.SyPaId = pSyPaId; this.Success = pSuccess;
            }
        }
    } //..ClientInfoCMSG

    /// <summary> additional infos on server </summary>
    [Serializable]
    public class ClientInfoCMSGEnhanced : ClientInfoCMSG
    {
        /// <summary> supr features uploader space </summary>
        public string UserDbSize = string.Empty, UserDbLogSize = string.Empty, C_FreeSpace = string.Empty, D_FreeSpace = string.Empty;
    }

    /// <summary>
    /// Winclient tareflerini server'e gonderiyoruz
    /// </summary>
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth : ClientInfoCMSGEnhanced
    {
        /// <summary> Sistem sahibi kullanıcı nickName -  DB aracılığıyla hakkında bilgi sunulan herhangi bir client uygulaması LoginName nesnesinin Reference nesnesini kullanmalı,dolayısıyle sadece userId, ClientId alanı client-> te doldurulmalı</summary>
        public bool IsImperonating;
        public Guid UserId = Guid.Empty;
        public string UserLoginName = "";
        public Guid ImpersonatedUserId = Guid.Empty;
        public Guid CurrentUserId = Guid.Empty;
    }

    /// <summary>
    /// Each numbered Auth type adds fields on top of the previous one; new fields go into a new
    /// subclass rather than an existing one, so senders of older shapes still match.
    /// </summary>
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth2 : ClientInfoCMSGEnhancedAuth
    {
        /// <summary> BOT ortaminda restore gerçekleştirilip bot işlemi başlatıldığında kontrol edilecek boyut</summary>
        public int PrimaryDatabaseUsedSpaceInMB;
    }

    [Serializable]
    public class ClientInfoCMSGEnhancedAuth3 : ClientInfoCMSGEnhancedAuth2
    {
        /// <summary> .net framework'leri iceren packlerle ilgili bilgiler</summary>
        public string FrameworkVersions { get; set; }
    }

    [Serializable]
    public class ClientInfoCMSGEnhancedAuth4 : ClientInfoCMSGEnhancedAuth3
    {
        /// <summary>
        /// Properties added from here on default to null, 0, false or DateTime.MinValue when the
        /// sender leaves them unset.
        /// </summary>
        public string SqlServerVersion { get;set; }
        public string WindowsVersion { get; set; }
        /// <summary>
        /// An int, so the sender must pick a unit that keeps the value below int.MaxValue.
        /// </summary>
        public int RAMsize { get; set; }
        public int SalesDbDataFileSize { get; set; }
        public int SalesDbLogFileSize { get; set; }
        public DateTime MainDbCreateDate { get; set; }

        public DateTime MainDbRestoreDate { get; set; }
        public DateTime SalesDbCreateDate { get; set; }
        public DateTime SalesDbRestoreDate { get; set; }
        public bool Is64BitOperatingSystem { get; set; }
        public bool Is64BitProcess { get; set; }

    }
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth5 : ClientInfoCMSGEnhancedAuth4
    {
        public string DbName { get; set; }
        public string RunDir { get; set; }
    }
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth6 : ClientInfoCMSGEnhancedAuth5
    {
        public string BiosSerialNo { get; set; }
    }
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth7 : ClientInfoCMSGEnhancedAuth6
    {
        public string WinUserName { get; set; }
        /// <summary>Bilgisayar adı</summary>
        public string ComputerName { get; set; }
        /// <summary>Bilgisayar üreticisi</summary>
        public string ComputerManufacturer { get; set; }
        /// <summary>Bilgisayar modeli</summary>
        public string ComputerModel { get; set; }
        /// <summary>Bilgisayar SKU numarası</summary>
        public string ComputerSKU { get; set; }
        /// <summary>Windows işletim sistemi bilgisi</summary>
        public string WinName { get; set; }
        /// <summary>Ekran çözünürlüğü</summary>
        public string ScreenResolution { get; set; }
        /// <summary>İşlemci üreticisi</summary>
        public string CpuVendor { get; set; }
        /// <summary>İşlemci modeli</summary>
        public string CpuModel { get; set; }
        /// <summary>İşlemci çekirdek sayısı</summary>
        public int CpuCores { get; set; }
        /// <summary>İşlemci thread sayısı</summary>
        public int CpuThreads { get; set; }
    }
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth8: ClientInfoCMSGEnhancedAuth7
    {
        /// <summary>
        /// Separate from SalesDbVersion and DatabaseVersion in the base message.
        /// </summary>
        public int SchemaVersion { get; set; }
    }
    
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth9 : ClientInfoCMSGEnhancedAuth8
    {
        /// <summary>
        /// An int code, while SystemWebViewRuntimeVersion in the next subclass carries a version
        /// string.
        /// </summary>
        public int WEBVIEW_RUNTIME { get; set; }
        public DateTime WEBVIEW_DEPLOYDATE{ get; set; }
    }
    
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth10 : ClientInfoCMSGEnhancedAuth9
    {
        public string SystemWebViewRuntimeVersion { get; set; }
    }
    [Serializable]
    public class ClientInfoCMSGEnhancedAuth11: ClientInfoCMSGEnhancedAuth10
    {
        public bool WEBVIEW_FORCE_RUNTIME { get; set; }
    }

    /// <summary> additional informations on Server side </summary>
    [Serializable]
    public class SyncInfoCMSG : BaseCMSG
    {
        /// <summary>
        /// Both ids default to Guid.Empty unless set; the one-argument constructor sets only
        /// ClientId.
        /// </summary>
        public Guid ClientId = Guid.Empty, SyncScriptId = Guid.Empty;
        public bool SyncSuccess;
        /// <summary>
        /// Uses the nested type of ClientInfoCMSG so both messages carry the same entity shape.
        /// </summary>
        public ClientInfoCMSG.SyncEntityInfo[] SyncEntityInfos;
        public ClientInfoCMSG.SyncEntityInfo[] OwnedSyncEntityInfos;
        public SyncInfoCMSG() { }
        public SyncInfoCMSG(Guid pClientId) { this.ClientId = pClientId; }
    }
}
