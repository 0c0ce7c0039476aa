/*
 * Reply to GetDigitaalArchiefCommand carrying a file's local path, name, raw bytes, archive id and
 * total size, with GetDigitaalArchiefStatistics as its statistics type.
 */
using System.Text.Json.Serialization;
using CloudContracts.King5Commands;

namespace King.Gateway.CloudContracts.King5Commands
{
    public class GetDigitaalArchiefReply : ReplyBase<GetDigitaalArchiefStatistics>
    {
        public string LocalPathOfFile { get; set; }
        public string FileName { get; set; }
        public byte[] FileInBytes { get; set; }
        public int DigitaalArchiefId { get; set; }
        public long TotalFileSize { get; set; }
    }
}
