/*
 * Provides the sink object whose CommandMsg the connection point calls for each event. The call is
 * forwarded to the single delegate the sink holds and returns that delegate's int result, or 0
 * when no delegate is set. The provider sets the cookie and the delegate after advising.
 */
using System.Text;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace BackupClientEngineControlLib
{
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class BEngineEvents_SinkHelper : BEngineEvents
    {
        public BEngineEvents_CommandMsgEventHandler m_CommandMsgDelegate;
        /// <summary>
        /// The Advise cookie, which the provider uses to unadvise this sink.
        /// </summary>
        public int m_dwCookie;

        public int CommandMsg(int cmdId, StringBuilder nameOfLogFile, StringBuilder MsgString, StringBuilder Param3)
        {
            int result;
            if (m_CommandMsgDelegate != null)
            {
                result = m_CommandMsgDelegate(cmdId, nameOfLogFile, MsgString, Param3);
            }
            else
            {
                result = 0;
            }
            return result;
        }

        internal BEngineEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_CommandMsgDelegate = null;
        }

    }
}
