/*
 * Tests the XML form of communication messages. A general sync message round-trips through
 * BaseCMSG serialization, SQL script text is compressed and restored, and download chunk info is
 * written to and read back from a file. The handwritten XML shows that the root element is the
 * message's fully qualified type name.
 */
using TelsaVio.Communication.Messages;
using TelsaVio.Communication.Messages.Server.Web;
using TelsaVio.Communication.Messages.Server.Web.Synchronizer;

namespace Dalnetix.Tests.CommunicationMessages;

public class CommunicationMessagesTests
{
    [Fact]
    public void Message_survives_its_xml_round_trip_and_ignores_unknown_elements()
    {
        var msg = new SyncGeneralCMSG { IsNewVersionAvailable = true, AvailableVersion = "4.2.1", MessageText = "Maintenance at 22:00" };

        var back = (SyncGeneralCMSG)BaseCMSG.Deserialize(msg.Serialize());

        Assert.True(back.IsNewVersionAvailable);
        // ForceAuditRun was never set, so it reads back as false.
        Assert.False(back.ForceAuditRun);
        Assert.Equal("4.2.1", back.AvailableVersion);
        Assert.Equal("Maintenance at 22:00", back.MessageText);

        // An unknown element before a known one is skipped, and DisplayMessage is still read.
        var extra = (SyncGeneralCMSG)BaseCMSG.Deserialize(
            "<TelsaVio.Communication.Messages.Server.Web.SyncGeneralCMSG><NewerField>x</NewerField><DisplayMessage>True</DisplayMessage></TelsaVio.Communication.Messages.Server.Web.SyncGeneralCMSG>");
        Assert.True(extra.DisplayMessage);
    }

    [Fact]
    public void Sql_script_text_is_zipped_and_restored()
    {
        var script = new SqlScriptInfo();
        // The non-ASCII characters check that text survives compression. TextLength holds the
        // character count of the original.
        string sql = "UPDATE T0001_BE SET FLAG_0001 = 'A' WHERE ID_0001 = @id; -- čšž";

        script.SetText(sql);

        Assert.Equal(sql.Length, script.TextLength);
        Assert.Equal(sql, script.GetText());
    }

    [Fact]
    public void Chunk_info_is_saved_and_read_back_and_a_broken_file_reads_as_null()
    {
        // A unique temp directory per run. The finally block removes it even when an assertion
        // fails.
        string dir = Path.Combine(Path.GetTempPath(), "l10-chunks-" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        try
        {
            // The middle chunk is null, so the read-back array holds two chunks, and index 1 is
            // the chunk at offset 1024.
            var info = new DownloadFileChunkInfoCMSG
            {
                FileId = Guid.NewGuid(), FileName = "client.zip", Size = 2048, CRC = "AB12", Compressed = true,
                CompressedCRC = "CD34", CompressedSize = 1500, ChunkSize = 1024,
                chunks = new[]
                {
                    new DownloadFileChunkInfoCMSG.ChunkInfo { Id = Guid.NewGuid(), Index = 0, Size = 1024, StartOffset = 0, CRC = "01", FileName = "c0" },
                    null,
                    new DownloadFileChunkInfoCMSG.ChunkInfo { Id = Guid.NewGuid(), Index = 1, Size = 476, StartOffset = 1024, CRC = "02", FileName = "c1" }
                }
            };
            string path = Path.Combine(dir, "info.xml");
            info.SaveToXml(path);

            var back = DownloadFileChunkInfoCMSG.ReadFromXml(path);

            Assert.Equal(info.FileId, back.FileId);
            Assert.True(back.Compressed);
            Assert.Equal(1500, back.CompressedSize);
            Assert.Equal(2, back.chunks.Length);
            Assert.Equal(1024, back.chunks[1].StartOffset);

            // A document without the expected structure reads back as null rather than throwing.
            File.WriteAllText(path, "<fileinfo><files /></fileinfo>");
            Assert.Null(DownloadFileChunkInfoCMSG.ReadFromXml(path));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
