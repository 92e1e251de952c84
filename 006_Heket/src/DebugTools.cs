/*
 * Sends messages to the Unity console and keeps a 16-slot circular screen log; every method
 * carries Conditional("GEO_DEBUG"), so calls to them stay only where that symbol is defined.
 * ScreenLog fills the ring, and OnGUI_ScreenLog, run during a GUI pass, draws it oldest line
 * first.
 */
#define GEO_DEBUG


using UnityEngine;
using System.Diagnostics;


namespace Heket
{
    public static class DebugTools
    {
        private const int LOG_LINE_MAX = 16;
        private static string[] a_log_lines;
        /// <summary>
        /// Total lines ever logged; taken modulo 16, it gives the next slot to overwrite.
        /// </summary>
        private static int log_index = 0;

        [System.Diagnostics.Conditional("GEO_DEBUG")]
        public static void Log(string _str)
        {
            UnityEngine.Debug.Log(_str);
        }

        [System.Diagnostics.Conditional("GEO_DEBUG")]
        public static void LogWarning(string _str)
        {
            UnityEngine.Debug.LogWarning(_str);
        }

        [System.Diagnostics.Conditional("GEO_DEBUG")]
        public static void LogError(string _str)
        {
            UnityEngine.Debug.LogError(_str);
        }

        [System.Diagnostics.Conditional("GEO_DEBUG")]
        public static void ScreenLog(string _str)
        {
            if (a_log_lines == null) { a_log_lines = new string[LOG_LINE_MAX]; }
            a_log_lines[log_index % LOG_LINE_MAX] = _str;
            ++log_index;
        }

        [System.Diagnostics.Conditional("GEO_DEBUG")]
        public static void OnGUI_ScreenLog(Rect _rect, float _line_height)
        {
            // Number of stored lines, from 0 to 16; with nothing logged, the loop never reads the
            // unallocated array.
            int l_log_end = (log_index < 0) ? 0 : (LOG_LINE_MAX < log_index) ? LOG_LINE_MAX : log_index;
            int l_head_offset = 0;
            float l_rect_y = _rect.y;

            // Once the ring has wrapped, drawing starts at the oldest slot: after 20 lines, slots
            // 4 to 15 are drawn, then 0 to 3.
            if (LOG_LINE_MAX == l_log_end) { l_head_offset = log_index % LOG_LINE_MAX; }
            for (int i = 0; i != l_log_end; ++i)
            {
                int t_st_index = i + l_head_offset;
                if (LOG_LINE_MAX <= t_st_index) { t_st_index -= LOG_LINE_MAX; }

                _rect.y = l_rect_y + (_line_height * i);
                GUI.Label(_rect, a_log_lines[t_st_index]);
            }
        }

        // END CLASS DEFINITION
    };
}
