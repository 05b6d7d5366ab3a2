using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.SearchObjects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Serilog;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
    /// <summary>
    /// Abstract class for user search filter
    /// </summary>
    public abstract class BaseUserFilter : IXmlSerializable
    {
        private static readonly ILogger log = Serilog.Log.ForContext(typeof(BaseUserFilter));

        /// <summary>
        /// Id stays empty until the first save, which assigns a new Guid.
        /// </summary>
        protected BaseUserFilter()
        {
            Id = Guid.Empty;
            Name = string.Empty;
        }

        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsGeneral { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Save the filter in memphis database (<see cref="ExtraDataBO"/>)
        /// </summary>
        public void save()
        {
            // An empty Id marks a filter never stored; saving again reuses the Id, so the same
            // record is overwritten.
            if (Id == Guid.Empty)
                Id = Guid.NewGuid();

            StringBuilder sb = new StringBuilder();

            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                WriteXml(writer);
            }

            ExtraDataVO extraData = new ExtraDataVO(Id)
            {
                Owner = IsGeneral ? new UserVO(SearchFilterTypeBO.getGeneralFilterId()) : AppSession.Instance.DataOwnerUser.Values,
                Data = sb.ToString(),
                Key = getKey()
            };

            new ExtraDataBO(extraData).save((UserVO)extraData.Owner, AppSession.Instance.IsImpersonating);
        }

        /// <summary>
        /// Delete to filter from the memphis database
        /// </summary>
        public void delete()
        {
            // Deliberately does nothing for shared filters; use deleteGeneral for those.
            if (!IsGeneral)
            {
                new ExtraDataBO(new ExtraDataVO(Id)).delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
            }
        }

        public void deleteGeneral()
        {
            new ExtraDataBO(new ExtraDataVO(Id)).delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
        }

        /// <summary>
        /// Distinguishable key used in database for storing (<see cref="ExtraDataVO.Key"/>)
        /// </summary>
        /// <returns>Distinguishable key used in database for storing</returns>
        public virtual string getKey()
        {
            // Derived filters override this; the key must match the one LoadFilters queries or
            // saved filters will not be found.
            return "USER_FILTER_UNKNOWN";
        }

        /// <summary>
        /// Put in a class for XmlSerializer support
        /// </summary>
        /// <returns>null</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }
       
        public void ReadXml(XmlReader reader)
        {
            if (null == reader) return;

            var root = SerializationHelper.GetRootElement(reader);
            ParseBaseXml(root);
        }

        private void ParseBaseXml(System.Xml.Linq.XElement root)
        {
            // Missing Id or Name elements throw here and the whole record fails; only errors in
            // the derived part are logged and ignored.
            Id = new Guid(root.Element("Id").Value);
            Name = root.Element("Name").Value;

            IsDefault = SerializationHelper.ParseBool(root, "IsDefault");

            IsGeneral = SerializationHelper.ParseBool(root, "IsGeneral");

            // If the derived search fails to parse, the filter keeps its Id and name but holds the
            // default search object from its constructor.
            try
            {
                ReadChildXml(root);
            }
            catch (Exception ex)
            {
                log.Error(ex, "Can't parse user filter Id: '{0}' due to: {1}", Id, ex.Message);
            }
        }

        protected void ReadXml(string data)
        {
            var root = SerializationHelper.GetRootElement(data);
            ParseBaseXml(root);
        }

        public void WriteXml(XmlWriter writer)
        {
            if (null == writer) return;

            // Writes the full document including the declaration, so each call produces one
            // complete stored record.
            writer.WriteStartDocument();
            writer.WriteStartElement("UserFilter");
            writer.WriteElementString("Id", Id.ToString());
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("IsDefault", IsDefault.ToString());
            writer.WriteElementString("IsGeneral", IsGeneral.ToString());
            // The derived content goes inside UserFilter, after the base fields.
            WriteChildXml(writer);
            writer.WriteEndElement();
        }

        //This method is overridden by derived classes in order to read a specific filter type from the xml document
        protected abstract void ReadChildXml(System.Xml.Linq.XElement root);
        //This method is overridden by derived classes in order to write a specific filter type to the xml document
        protected abstract void WriteChildXml(XmlWriter writer);
    }
}
