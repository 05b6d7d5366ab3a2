/*
 * Holds a fixed set of per-channel settings for order export, with one static instance per
 * channel. Each instance pairs a channel id with its correct, error and duplicity state ids, a
 * mail template name, an optional profile id and behaviour flags. The private constructor means
 * the instances declared here are the only ones, and their object initializers can reach the
 * private and init setters because they run inside the class. GetChannel turns an instance into a
 * fresh DramerexTypeDto, and Channels gathers all seven instances into one array.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES
{
    public class ZalrolinEsConstants
    {
        /// <summary>
        /// A private constructor stops outside code from creating instances, so callers can work
        /// only with the static fields below.
        /// </summary>
        private ZalrolinEsConstants() { }

        public string ChannelName { get; set; }
        public string TemplateName { get; private set; }
        public Guid CorrectStateId { get; private set; }
        public Guid ErrorStateId { get; private set; }
        public Guid DuplicityStateId { get; private set; }
        public Guid ActiveProfileId { get; private set; }
        /// <summary>
        /// Internal and init-only, so code outside this assembly sees the channel id only through
        /// the DTO returned by GetChannel.
        /// </summary>
        internal Guid ChannelId { get; init; }
        /// <summary>
        /// Flags left out of an initializer keep their default of false. WarningsToErrorState is
        /// set only on Advana, FarmaOrder, IconGroup and Mayoristas.
        /// </summary>
        public bool WarningsToErrorState { get; private set; }
        public bool SendEmailsSync { get; private set; }
        public bool SendEmailsToOperatorsInstead { get; private set; }
        /// <summary>
        /// Null unless set; only IconGroup and Mayoristas give it a value.
        /// </summary>
        public string DummyPersonalNumber { get; private set; }
        /// <summary>
        /// Private, so its only use is as the preferred channel name in GetChannel.
        /// </summary>
        private string EmailSubjectName { get; init; }

        public DramerexTypeDto GetChannel()
        {
            // Each call builds a new DramerexTypeDto, so callers that change the result do not change
            // the shared channel.
            var channel = new DramerexTypeDto(ChannelId);
            // The subject name wins when present. Fedicom yields "F E D I C O M  V1", while Advana
            // sets no subject name and yields "Advana".
            channel.Name = EmailSubjectName ?? ChannelName;
            return channel;
        }

        /// <summary>
        /// Fedicom and FedicomV3 share the same state and profile ids. They differ in channel id
        /// and subject name, and FedicomV3 also sets SendEmailsSync.
        /// </summary>
        public static readonly ZalrolinEsConstants Fedicom = new()
        {
            ChannelName = "Fedicom",
            TemplateName = "AUTO_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4C636C52-434B-478C-801E-E3A1566F8D52"),
            ErrorStateId = Guid.Parse("FEB42F5B-FE23-472C-9D5C-DA7D07DD854D"),
            DuplicityStateId = Guid.Parse("30A99DD7-C8AD-48CC-B9E1-D479BB1C6C60"),
            ChannelId = Guid.Parse("1B07CD58-085F-4373-BA48-3BCBF8CA5221"),
            ActiveProfileId = Guid.Parse("283C6320-674D-4CD5-997D-A8F35BC2E4E2"), // Aceptar automaticamente
            EmailSubjectName = "F E D I C O M  V1",
        };

        // Fedicom v3
        public static readonly ZalrolinEsConstants FedicomV3 = new()
        {
            ChannelName = "FedicomV3",
            TemplateName = "AUTO_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4C636C52-434B-478C-801E-E3A1566F8D52"),
            ErrorStateId = Guid.Parse("FEB42F5B-FE23-472C-9D5C-DA7D07DD854D"),
            DuplicityStateId = Guid.Parse("30A99DD7-C8AD-48CC-B9E1-D479BB1C6C60"),
            ChannelId = Guid.Parse("E6063686-12F8-4C02-BCA6-06DED8F17F0B"),
            ActiveProfileId = Guid.Parse("283C6320-674D-4CD5-997D-A8F35BC2E4E2"), // Aceptar automaticamente
            SendEmailsSync = true,
            EmailSubjectName = "F E D I C O M  V3",
        };

        /// <summary>
        /// Advana, FarmaOrder, IconGroup and Mayoristas share one set of correct, error and
        /// duplicity state ids, so a change to one of these states must be repeated in each of
        /// them.
        /// </summary>
        public static readonly ZalrolinEsConstants Advana = new()
        {
            ChannelName = "Advana",
            TemplateName = "FVE_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4D56770A-BF1A-47DD-A3A1-CE5F39B3652E"),
            ErrorStateId = Guid.Parse("05916D2D-B99C-4B1A-AB55-CF786E9C78A8"),
            DuplicityStateId = Guid.Parse("C1B4152F-9E45-44BB-A36E-64D2F92E6B71"),
            ChannelId = Guid.Parse("68DB1742-58E7-4209-9252-251D93FEAFF4"),
            ActiveProfileId = Guid.Parse("9F8CB340-A52C-4204-9F57-2ED31363E8CD"), // Aceptar correctas sobre aviso
            WarningsToErrorState = true,
        };

        public static readonly ZalrolinEsConstants FarmaOrder = new()
        {
            ChannelName = "FarmaOrder",
            TemplateName = "FARMAORDER_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4D56770A-BF1A-47DD-A3A1-CE5F39B3652E"),
            ErrorStateId = Guid.Parse("05916D2D-B99C-4B1A-AB55-CF786E9C78A8"),
            DuplicityStateId = Guid.Parse("C1B4152F-9E45-44BB-A36E-64D2F92E6B71"),
            ChannelId = Guid.Parse("68DB1742-58E7-4209-9252-251D93FEAFF5"),
            ActiveProfileId = Guid.Parse("9F8CB340-A52C-4204-9F57-2ED31363E8CD"), // Aceptar correctas sobre aviso
            WarningsToErrorState = true,
        };

        public static readonly ZalrolinEsConstants IconGroup = new()
        {
            ChannelName = "IconGroup",
            TemplateName = "FARMAORDER_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4D56770A-BF1A-47DD-A3A1-CE5F39B3652E"),
            ErrorStateId = Guid.Parse("05916D2D-B99C-4B1A-AB55-CF786E9C78A8"),
            DuplicityStateId = Guid.Parse("C1B4152F-9E45-44BB-A36E-64D2F92E6B71"),
            ChannelId = Guid.Parse("93C45987-0EF1-4915-9F08-8F2B0C00807E"),
            ActiveProfileId = Guid.Parse("9F8CB340-A52C-4204-9F57-2ED31363E8CD"), // Aceptar correctas sobre aviso
            WarningsToErrorState = true,
            DummyPersonalNumber = "100032223", // No llega este campo en el excel, que viene de datos del transfer.
            SendEmailsToOperatorsInstead = true, // Que no envie email al gerente
        };

        /// <summary>
        /// The field name and ChannelName differ here, and with no subject name set, GetChannel
        /// names this channel "HFENTA". Its error and duplicity ids match the Advana group, but its
        /// correct state id is its own.
        /// </summary>
        public static readonly ZalrolinEsConstants Fivo = new()
        {
            ChannelName = "HFENTA",
            TemplateName = "FVE_TRANSFER_EMAIL",
            ChannelId = Guid.Parse("8ED27BDA-DEAA-48CD-B8D4-7B5DD01C103A"),
            CorrectStateId = Guid.Parse("FFD721BD-AFE2-401E-AC71-6EC5278077B1"),
            ErrorStateId = Guid.Parse("05916D2D-B99C-4B1A-AB55-CF786E9C78A8"),
            DuplicityStateId = Guid.Parse("C1B4152F-9E45-44BB-A36E-64D2F92E6B71"),
        };

        public static readonly ZalrolinEsConstants Mayoristas = new()
        {
            ChannelName = "Mayoristas",
            TemplateName = "FARMAORDER_TRANSFER_EMAIL",
            CorrectStateId = Guid.Parse("4D56770A-BF1A-47DD-A3A1-CE5F39B3652E"),
            ErrorStateId = Guid.Parse("05916D2D-B99C-4B1A-AB55-CF786E9C78A8"),
            DuplicityStateId = Guid.Parse("C1B4152F-9E45-44BB-A36E-64D2F92E6B71"),
            ChannelId = Guid.Parse("7DF63AEF-CDF6-427F-AA67-9DC544FA149B"),
            WarningsToErrorState = true,
            DummyPersonalNumber = "100032223", // No llega este campo en el excel, que viene de datos del transfer.
            SendEmailsToOperatorsInstead = true, // Que no envie email al gerente
        };

        /// <summary>
        /// Static fields initialize in the order they are written, so this array must stay below
        /// the instances it lists; placed above them, it would hold nulls.
        /// </summary>
        public static readonly ZalrolinEsConstants[] Channels =
        [
            Fedicom, FedicomV3, Advana, FarmaOrder, IconGroup, Fivo, Mayoristas,
        ];
    }
}
