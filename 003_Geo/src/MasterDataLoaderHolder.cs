/*
 * Combines many master data loaders behind one loader interface. Each request method forwards to
 * every registered loader in order. It then starts a coroutine on SysManager that polls all
 * loaders once per frame and updates a progress fraction until every one reports done, and only
 * then sets the holder's own done flag. The attach methods forward to every loader without
 * checking whether loading has finished.
 */
using System.Collections;
using System.Collections.Generic;

public class MasterDataLoaderHolder : IMasterDataLoader
{
    private List<IMasterDataLoader> master_data_loader_list = new List<IMasterDataLoader>();

    public MasterDataLoaderHolder()
    {
    }

    /// <summary>
    /// Null loaders are ignored. The list is reread every frame, so a loader added while a wait is
    /// running is counted by that wait.
    /// </summary>
    public void Add(IMasterDataLoader _master_data_loader)
    {
        if (_master_data_loader == null)
        {
            return;
        }

        this.master_data_loader_list.Add(_master_data_loader);
    }

    #region interface IMasterDataLoader

    public bool IsLoadEndOnStartup { get; private set; }
    public float LoadProgressOnStartup { get; private set; }

    public void RequestLoadOnStartup()
    {
        // Reset before forwarding, so IsLoadEndOnStartup reads false until the coroutine sees
        // every loader finished.
        this.IsLoadEndOnStartup = false;
        this.LoadProgressOnStartup = 0f;

        for (int i = 0; i < this.master_data_loader_list.Count; i++)
        {
            IMasterDataLoader _loader = this.master_data_loader_list[i];
            _loader.RequestLoadOnStartup();
        }

        SysManager.Instance.StartCoroutine(this.wait_load_on_startup());
    }

    public void AttachOnStartup()
    {
        for (int i = 0; i < this.master_data_loader_list.Count; i++)
        {
            IMasterDataLoader _loader = this.master_data_loader_list[i];
            _loader.AttachOnStartup();
        }
    }

    public void AttachOnGameStart()
    {
        for (int i = 0; i < this.master_data_loader_list.Count; i++)
        {
            IMasterDataLoader _loader = this.master_data_loader_list[i];
            _loader.AttachOnGameStart();
        }
    }

    private IEnumerator wait_load_on_startup()
    {
        while (true)
        {
            int _load_end_count = 0;
            for (int i = 0; i < this.master_data_loader_list.Count; i++)
            {
                IMasterDataLoader _loader = this.master_data_loader_list[i];

                if (_loader.IsLoadEndOnStartup)
                {
                    _load_end_count++;
                }
            }

            // With 3 of 4 loaders done, progress is 0.75. With no loaders registered, this divides
            // 0 by 0 and gives NaN, and the loop ends at once because both counts are 0.
            this.LoadProgressOnStartup = (float)_load_end_count / (float)this.master_data_loader_list.Count;

            if (_load_end_count == this.master_data_loader_list.Count)
            {
                break;
            }

            yield return null;
        }

        this.IsLoadEndOnStartup = true;
    }

    /// <summary>
    /// Both properties stay at their defaults, false and 0, until RequestLoadOnGameStart is first
    /// called.
    /// </summary>
    public bool IsLoadEndOnGameStart { get; private set; }
    public float LoadProgressOnGameStart { get; private set; }

    public void RequestLoadOnGameStart()
    {
        this.IsLoadEndOnGameStart = false;
        this.LoadProgressOnGameStart = 0f;

        for (int i = 0; i < this.master_data_loader_list.Count; i++)
        {
            IMasterDataLoader _loader = this.master_data_loader_list[i];
            _loader.RequestLoadOnGameStart();
        }

        SysManager.Instance.StartCoroutine(this.wait_load_on_game_start());
    }

    /// <summary>
    /// Works like wait_load_on_startup but polls IsLoadEndOnGameStart. A loader that never finishes
    /// keeps this coroutine running and the holder's flag false.
    /// </summary>
    private IEnumerator wait_load_on_game_start()
    {
        while (true)
        {
            int _load_end_count = 0;
            for (int i = 0; i < this.master_data_loader_list.Count; i++)
            {
                IMasterDataLoader _loader = this.master_data_loader_list[i];

                if (_loader.IsLoadEndOnGameStart)
                {
                    _load_end_count++;
                }
            }

            this.LoadProgressOnGameStart = (float)_load_end_count / (float)this.master_data_loader_list.Count;

            if (_load_end_count == this.master_data_loader_list.Count)
            {
                break;
            }

            yield return null;
        }

        this.IsLoadEndOnGameStart = true;
    }

    #endregion
}
