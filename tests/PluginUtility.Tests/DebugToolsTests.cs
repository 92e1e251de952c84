/*
 * Writes twenty screen-log lines, then checks that OnGUI_ScreenLog draws only the newest sixteen,
 * oldest first, one line height apart.
 */
#define GEO_DEBUG
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugToolsTests
{
    [Fact]
    public void OnGUI_ScreenLog_AfterWrap_DrawsLastSixteenFromOldest()
    {
        for (int i = 0; i < 20; i++) Heket.DebugTools.ScreenLog("line" + i);
        // Earlier labels are cleared so only this call's output is compared.
        GUI.drawn_labels.Clear();

        Heket.DebugTools.OnGUI_ScreenLog(new Rect(0f, 10f, 100f, 20f), 20f);

        Assert.Equal(Enumerable.Range(4, 16).Select(i => "line" + i), GUI.drawn_labels.Select(l => l.Value));
        Assert.Equal(10f + 20f * 15, GUI.drawn_labels[15].Key.y);
    }
}
