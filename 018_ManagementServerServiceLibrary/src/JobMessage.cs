/*
 * Message contract in which the identifiers, log type and length travel as headers, while the log
 * contents form the only body member.
 */
using System;
using System.IO;
using System.ServiceModel;
using ManagementServer.Common;

namespace ManagementServer.Service.Library
{
    [MessageContract()]
    public class JobMessage
    {
        [MessageHeader()]
        public Guid AgentGuid { get; set; }

        [MessageHeader()]
        public long JobId { get; set; }

        [MessageHeader()]
        public LogFileType LogFileType { get; set; }

        /// <summary>
        /// As the sole body member, this stream can be transferred in streamed mode, which is why
        /// the other fields are headers.
        /// </summary>
        [MessageBodyMember()]
        public Stream LogFileContents { get; set; }

        [MessageHeader()]
        public long LogFileLengthInBytes { get; set; }
    }
}
