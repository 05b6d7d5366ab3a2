/*
 * Stamps the current user's stored signature image onto a chosen PDF attachment of a form, in two
 * passes. When the context has no confirmation key, Sign returns a user action that lists the
 * form's PDF attachments to choose from. When the key is present, its value is the Id of the
 * chosen attachment. The image is then loaded from the user's profile item and drawn over every
 * "[PODPIS]" marker that GetSignatureBounds and findMyWordsBounds locate. The result is stored as
 * a new attachment, and the original is marked deleted.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System.IO;
using Welvolor.Helper.Compression;
using Welvolor.StateMachine;
using System.Diagnostics.CodeAnalysis;

namespace PRIVONOR.Eforms.Statemachine
{
    using Log = Serilog.Log;

    public class SignByImageAction : DalnetixAction<FormProcess>
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SignByImageAction>();

        /// <summary>
        /// Used both as the confirmation key checked on the second pass and as the name of the user
        /// action offered on the first pass, so the two passes pair up.
        /// </summary>
        public const string ConfirmKey = "SIGN_BY_IMAGE";

        protected ISecurityService SecurityService { get; set; }

        protected IEformService EformService { get; private set; }
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }
        private IUpItemDao UpItemDao { get; set; }
        private IBinaryDataDao BinaryDataDao { get; set; }

        public SignByImageAction(ISecurityService securityService, IEformService formService, IFormValueProcessorFactory formValueProcessor, IUpItemDao upItemDao, IBinaryDataDao binaryDataDao)
        {
            SecurityService = securityService;
            EformService = formService;
            FormValueProcessor = formValueProcessor;
            UpItemDao = upItemDao;
            BinaryDataDao = binaryDataDao;
        }
        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
             return Task.FromResult(this.Sign(context, ct));
        }

        public IActionResult Sign(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var userContext = context as IUserConfirmationProcess;
            var currentForm = context.Form;
            // Attachments are reloaded from the service, so both passes work on the stored list
            // rather than on what the form carried in.
            currentForm.Attachments = EformService.FindAttachments(currentForm.Id);

            if (userContext != null && userContext.HasConfirmationKey(ConfirmKey))
            {
                // The image is the first value of the first profile item that the current user has
                // under the module's signature profile; if any of these is missing, the action
                // fails before the PDF is opened.
                var upi = UpItemDao.GetItems(SecurityService.CurrentUser.Id, EformService.GetModuleSettings().SignatureUPProfileId).FirstOrDefault();
                if (upi == null || upi.Values == null || upi.Values.FirstOrDefault() == null)
                    return AbstractAction.Fail("Signature image not found.");

                var val = upi.Values.FirstOrDefault();
                var signdata = BinaryDataDao.Find(val.Data.Value);

                // Stored data is either plain or compressed; data recognized as bzip is
                // decompressed before it is read, here and for the PDF.
                PdfBitmap image = new PdfBitmap(new MemoryStream(signdata.CompressedData.IsBzip() ? signdata.CompressedData.Decompress() : signdata.CompressedData));
                Guid key = userContext.GetConfirmationKeyValue<Guid>(ConfirmKey);

                var attachment = currentForm.Attachments.FirstOrDefault(x => x.Id == key);
                if (attachment == null)
                    return AbstractAction.Fail("Attachment to sign not found.");

                var bd = BinaryDataDao.Find(attachment.BinaryDataId.Value);
                PdfLoadedDocument doc = new PdfLoadedDocument(new MemoryStream(bd.CompressedData.IsBzip() ? bd.CompressedData.Decompress() : bd.CompressedData));

                List<Tuple<Syncfusion.Pdf.PdfPageBase, Syncfusion.Drawing.RectangleF>> sigPage;
                // With no markers, nothing is signed and the original attachment is kept.
                if (!GetSignatureBounds(doc, out sigPage))
                {
                    doc.Close(true);
                    return AbstractAction.Fail("Signature marker not found.");
                }

                // za každý znak podpisu dorovnané k levé straně
                for (int i = 0; i < sigPage.Count; i++)
                {
                    var t = sigPage[i];
                    // The image is stretched to the marker's width and height.
                    t.Item1.Graphics.DrawImage(image, t.Item2.X , t.Item2.Y, t.Item2.Width, t.Item2.Height);
                }

                FormValueProcessorFactory.Get(currentForm.TypeId, FormValueProcessor);

                string name = attachment.Name + " (s)";
                AttachmentDto dto = new AttachmentDto { Name = name, FileName = name + ".pdf" };
                // Save must come before Close(true), which disposes the document; the bytes are
                // copied out before the stream is disposed.
                using (var ms = new MemoryStream())
                {
                    doc.Save(ms);
                    doc.Close(true);
                    dto.Data = ms.ToArray();
                }

                
                // The original is marked deleted and saved before the signed copy is stored as a
                // separate attachment.
                attachment.Status = AttachmentStatus.Deleted;
                EformService.SaveAttachment(attachment.Id, currentForm.Id, null, null, null, true);

                dto = EformService.SaveAttachment(Guid.Empty, currentForm.Id, dto.Name, dto.Data, dto.FileName);
                currentForm.Attachments.Add(dto);

                return AbstractAction.Done(currentForm);
            }
            else
            {
                // Marks the next action to be skipped and returns the choice with state OK rather
                // than Done.
                if (userContext != null)
                    userContext.SkipNextAction = true;

                UserAction ua = new UserAction(ConfirmKey, Guid.NewGuid());
                // Only file names ending in lower-case ".pdf" are offered, sorted by display name;
                // each item's value is the attachment Id that the second pass reads back.
                List<SelectListItemWithValidDto> atts = currentForm.Attachments.Where(x => x.FileName.EndsWith(".pdf")).Select(x => new SelectListItemWithValidDto { Text = x.Name, Value = x.Id.ToString() }).OrderBy(x=> x.Text).ToList();
                ua.Data["Attachments"] = atts;

                var result = new UserActionActionResult(ua);
                result.State = ResultState.OK;
                return result;
            }
        }

        /// <summary>
        /// Collects one rectangle, with its page, for each text line that contains the marker, and
        /// returns false when no page has any.
        /// </summary>
        private bool GetSignatureBounds(PdfLoadedDocument document, out  List<Tuple<Syncfusion.Pdf.PdfPageBase, Syncfusion.Drawing.RectangleF>> signatureBounds)
        {
            TextLineCollection txtCollection = new TextLineCollection();
            signatureBounds = new List<Tuple<Syncfusion.Pdf.PdfPageBase, Syncfusion.Drawing.RectangleF>>();

            var res = new List<Tuple<Syncfusion.Pdf.PdfPageBase, Syncfusion.Drawing.RectangleF>>();

            foreach (PdfPageBase page in document.Pages)
            {
                page.ExtractText(out txtCollection);

                foreach (var wordcollection in txtCollection.TextLine.Where(l => l.Text.Contains("[PODPIS]")).Select(l => l.WordCollection))
                {
                    var bounds = findMyWordsBounds(wordcollection);

                    if (bounds.HasValue)
                    {
                        res.Add(new Tuple<Syncfusion.Pdf.PdfPageBase, Syncfusion.Drawing.RectangleF>(page, bounds.Value));
                    }
                }
            }

            signatureBounds.AddRange(res);

            return signatureBounds.Count > 0;
        }


        /// <summary>
        /// The marker may be split across several extracted words. Each word that is a prefix of
        /// the still unmatched text is kept and removed from it, stopping once nothing is left; for
        /// example, "[POD" and then "PIS]" match in turn. The box starts at the first kept word,
        /// its width is the sum of the kept widths, and its height is that of the first word.
        /// </summary>
        private Syncfusion.Drawing.RectangleF? findMyWordsBounds(List<Syncfusion.Pdf.TextWord> wordcollection)
        {
            var search = "[PODPIS]";
            var words = new List<Syncfusion.Pdf.TextWord>();

            for(int i=0; i < wordcollection.Count; i++)
            {
                var w = wordcollection[i];
                if (search.StartsWith(w.Text))
                {
                    words.Add(w);
                    search = search.Replace(w.Text, "");
                }
                if (String.IsNullOrEmpty(search)) break;
            }

            // When no word matches, the result is null, so that line adds no bounds.
            if (words.Count == 0) return null;

            return new Syncfusion.Drawing.RectangleF(
                                    words[0].Bounds.Location,
                                    new Syncfusion.Drawing.SizeF(
                                        words.Sum(r => r.Bounds.Width),
                                        words[0].Bounds.Height
                                        )
                                    );
        }

    }
}
