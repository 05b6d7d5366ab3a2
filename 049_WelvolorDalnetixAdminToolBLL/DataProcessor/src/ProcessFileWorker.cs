using Serilog;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;

namespace Welvolor.Dalnetix.AdminTool.DataProcessor
{
    /// <summary>
    /// Takes each file to process through its file type: an Imported file is read by the type's
    /// InputClass (Processing, then Processed or ProcessFailed with the message and row count, its
    /// converted records stored as export records); a Processed file is then exported by the type's
    /// ExportClass (Exported or ExportFailed).
    /// </summary>
    public class ProcessFileWorker
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ProcessFileWorker>();

        /// <summary>Processes the files one after another; a file that fails is logged and the next one taken.</summary>
        public void Process(IEnumerable<ProcessFile> files)
        {
            foreach (var file in files)
            {
                try
                {
                    if (file.Status == ProcessStatus.Imported && !Read(file))
                        continue;
                    Export(file);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Processing of file {Id} '{Filename}' failed", file.Id, file.Filename);
                }
            }
        }

        private static bool Read(ProcessFile file)
        {
            ProcessFileBO.ChangeStatus(file, ProcessStatus.Processing, resetEndTime: true);
            var rows = 0;
            try
            {
                using var provider = (IInputProvider)Activator.CreateInstance(TypeOf(file.FileType.InputClass));
                provider.Initialize(file);
                provider.ValidateStructure();
                foreach (var record in provider.Read())
                {
                    rows++;
                    var exportRecord = provider.Convert(record);
                    if (exportRecord == null)
                        continue;
                    exportRecord.ProcessFileId = file.Id;
                    exportRecord.SerializeData();
                    ProcessFileBO.InsertExportRecord(exportRecord);
                }
                provider.Finished();
                ProcessFileBO.ChangeStatus(file, ProcessStatus.Processed, message: provider.ProcessingMessage, rowCount: rows);
                file.Status = ProcessStatus.Processed;
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Reading file {Id} '{Filename}' failed", file.Id, file.Filename);
                ProcessFileBO.ChangeStatus(file, ProcessStatus.ProcessFailed, message: e.Message, rowCount: rows);
                return false;
            }
        }

        private static void Export(ProcessFile file)
        {
            if (string.IsNullOrEmpty(file.FileType.ExportClass))
                return;
            try
            {
                var exporter = (IExportProvider)Activator.CreateInstance(TypeOf(file.FileType.ExportClass));
                var count = exporter.Export(file);
                ProcessFileBO.ChangeStatus(file, ProcessStatus.Exported, rowCount: count);
            }
            catch (Exception e)
            {
                Log.Error(e, "Export of file {Id} '{Filename}' failed", file.Id, file.Filename);
                ProcessFileBO.ChangeStatus(file, ProcessStatus.ExportFailed, message: e.Message);
            }
        }

        /// <summary>A class name of the file type: assembly-qualified, or a class of the admin tool's business layer.</summary>
        private static Type TypeOf(string className) =>
            Type.GetType(className) ?? typeof(ProcessFileBO).Assembly.GetType(className, true);

        /// <summary>Takes the files to process every minute until the token is cancelled.</summary>
        public void Run(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    Process(ProcessFileBO.GetFilesToProcess());
                }
                catch (Exception e)
                {
                    Log.Error(e, "Listing the files to process failed");
                }
                token.WaitHandle.WaitOne(TimeSpan.FromMinutes(1));
            }
        }
    }
}
