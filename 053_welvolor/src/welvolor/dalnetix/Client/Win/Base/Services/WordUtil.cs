/*
 * Fills a stored template with values and saves the result as a Word or PDF file. Print asks
 * GetTemplate for the template bytes and a timestamped temp name. That name's extension selects
 * DOCX output unless useDocX overrides it. The bytes are filled by the export service, which is
 * fetched by name. The result is written to the target folder or the caller's file, optionally
 * renamed to PDF, copied to the hidden folder and optionally opened.
 */
namespace welvolor.dalnetix.Client.Win.Base.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Dalnetix.Core;
    using Dalnetix.Tools.Service.Contract;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects.Finance.Contract;
    using TelsaVio.Core.Values;
    using TelsaVio.Core.Values.Finance.Contract;


    public static class WordUtil
    {
        public static String Print(bool showVisible, bool pdf, Dictionary<string, object> dictItems, BaseVO template, string filePath, string pFileName, byte[] seedImage, bool? useDocX, bool loadProfiles = false, Guid? referencedObjectId = null)
        {
            bool includeSeed = AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.ApplicationModuleSetting>().IncludeSeedIntoExportedFile;
            byte[] f;
            bool docX = false;
            string path = GetTemplate(template, out f);
            // GetTemplate returns an empty path only when a StdQuestionaireVO has no stored print
            // template.
            if (String.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException("No print template is assigned.");
            }

            IExportService srv = Dalnetix.Core.ServiceLocator.Locator.Get<IExportService>("ExportService");

            // With no override, a template extension of "docx" gives DOCX output, while the
            // default "doc" does not.
            if (!useDocX.HasValue)
            {
                docX = Path.GetExtension(path).ToUpper() == ".DOCX" ? true : false;
            }
            else
            {
                docX = useDocX.Value;
            }

            // The template bytes are replaced by the filled output, which is then written as is.
            f = srv.FillTemplate(f, pdf, dictItems, includeSeed, AppSession.Instance.CurrentUser.Values.LoginName, seedImage, docX, loadProfiles, referencedObjectId);

            if (String.IsNullOrEmpty(filePath))
            {
                // With no target given, the configured export folder is used, else a fixed drive
                // root.
                filePath = AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"D:\";
            }

            string fileName; 
            
            // A target such as "C:\out\report.doc" is used as the file itself, while "C:\out" gets
            // the temp template's name appended. A folder whose name contains a dot is therefore
            // taken as a file.
            if (!String.IsNullOrEmpty(Path.GetExtension(filePath)))
            {
                fileName = filePath;
            }
            else
            {
                fileName = Path.Combine(filePath, Path.GetFileName(path));
            }

            // The extension always follows docX, so "report.txt" becomes "report.doc" when docX is
            // false.
            fileName = Path.ChangeExtension(fileName, docX ? "docx" : "doc");
            File.WriteAllBytes(fileName, f);


            if (pdf)
            {
                string pdfPath = Path.ChangeExtension(fileName, ".pdf");
                // The filled bytes are written under the Word extension first and then renamed, so
                // a .pdf from an earlier export is removed before the move.
                if (File.Exists(pdfPath))
                {
                    File.Delete(pdfPath);
                }
                File.Move(fileName, pdfPath);
                fileName = pdfPath;
            }

            // After a PDF rename, the hidden-folder copy, the opening and the return value all use
            // the .pdf path.
            CommonGuiServices.SaveToHiddenFolder(fileName);

            if (showVisible)
            {
                ShellHelper.OpenFile(fileName);
            }

            return fileName;
        }

        /// <summary>
        /// Branches match the exact runtime type through Equals, so a derived type takes no branch.
        /// In that case content stays null and prefix stays empty.
        /// </summary>
        private static string GetTemplate(BaseVO pVO, out Byte[] content)
        {
            string prefix = String.Empty;
            string extension = null;
            content = null;

            if (pVO.GetType().Equals(typeof(CoTypeVO)))
            {
                var ds = ContractBO.getTemplate(pVO.Id);
                // This reads the first row of the first table, so an empty result set throws here.
                content = (Byte[])ds.Tables[0].Rows[0]["TEMPLATE_3107"];
                prefix = "Co";
            }
            else if (pVO.GetType().Equals(typeof(StdQuestionaireVO)))
            {
                var vo = new welvolor.dalnetix.Core.Objects.STDQPrintTemplateBO().GetTemplateBySTDQ(pVO as StdQuestionaireVO);
                if (vo != null)
                {
                    content = vo.Data;
                }
                else
                {
                    return "";
                }
                prefix = "Q";
            }
            else if (pVO.GetType().Equals(typeof(BinaryDataVO)))
            {
                content = (pVO as BinaryDataVO).Data;
                prefix = "U";
            }
            else if (pVO.GetType().Equals(typeof(CoTempVO)))
            {
                content = (pVO as CoTempVO).Template;
                prefix = "Co";
            }
            else if (pVO.GetType().Equals(typeof(global::dalnetix.Core.Values.Warehouse.WarehousePrintTemplateVO)))
            {
                content = (pVO as global::dalnetix.Core.Values.Warehouse.WarehousePrintTemplateVO).Template;
                prefix = "WH";
            }
            else if (pVO.GetType().Equals(typeof(welvolor.dalnetix.Core.Values.PrintTemplateVO)))
            {
                content = (pVO as welvolor.dalnetix.Core.Values.PrintTemplateVO).Data;
                // Only PrintTemplateVO supplies its own extension, and every other type falls back
                // to "doc" below.
                extension = (pVO as welvolor.dalnetix.Core.Values.PrintTemplateVO).Extension;
                prefix = "T";
            }


            if (String.IsNullOrEmpty(extension))
            {
                extension = "doc";
            }

            // The timestamp has no dot, so ChangeExtension appends one: prefix "T" and extension
            // "docx" give "T" plus the 14 stamp digits plus ".docx".
            String fileName = prefix + Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), extension);

            if (!String.IsNullOrEmpty(extension))
            {
                fileName = Path.ChangeExtension(fileName, extension);
            }

            string dir = Path.GetTempPath();
            try
            {
                // The first four characters are the prefix plus leading stamp digits, so earlier
                // temp names of the same type and extension are deleted. Any error, such as a
                // locked file, is swallowed.
                foreach (string file in Directory.GetFiles(dir, fileName.Substring(0, 4) + String.Format("*.{0}", extension)))
                {
                    File.Delete(file);
                }
            }
            catch
            {
                //ignored
            }

            // GetTempPath ends with a separator, so plain concatenation gives a full path. No file
            // is written to it here.
            return dir + fileName;
        }
    }
}
