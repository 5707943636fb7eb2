/*
 * Static wrappers that pass messages to AgentTools logging calls at info, warning or error level,
 * with one variant prefixing the current frame count.
 */
using UnityEngine;

namespace ToolBox.Util
{
    public static class Debugger
    {

        public static void LogAtFrame(string infor)
        {
            // The frame number is bracketed with no following space, so frame 120 and "jump" log
            // as "[120]jump".
            AgentTools.DebugLogTime("[" + Time.frameCount + "]" + infor);
        }

        public static void Log(string infor)
        {
            AgentTools.DebugLogTime(infor);
        }

        public static void LogWarning(string infor)
        {
            AgentTools.DebugLogWarnTime(infor);
        }

        public static void LogError(string infor)
        {
            AgentTools.DebugLogErrorTime(infor);
        }

    }
}
