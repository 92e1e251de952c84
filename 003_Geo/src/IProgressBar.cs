/*
 * Progress display started with a menu text id and overall count, updated with counts and a float
 * progress.
 */
using Geo.Common;

public interface IProgressBar
{
    void StartProgress(WordsAndText.MenuTextID _menu_text_id, int _overall_count);
    void UpdateProgress(int _current_count, int _total_count, float _progress);
}
