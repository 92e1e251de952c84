/*
 * Queues HTTP requests and limits how many download at once. Each Request method builds an
 * HttpLoader operation, whose coroutine is already running but waiting, and enqueues it. Each
 * frame, update_requests moves queued operations into the active list and sets their download flag
 * until eight are active. update_downloads then drops finished operations. Because requests are
 * handled before downloads, a slot freed in one frame is refilled in the next.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class HttpManager : SingletonMonoBehaviour<HttpManager>
{
    public enum ContentType
    {
        None = 0,
        Text = 1,
        Bytes = 2,
        AssetBundle = 3,
    }

    const int MAX_CONCURRENT_CONNECTION = 8;

    /// <summary>
    /// Operations waiting for a free connection slot, served in the order they were requested.
    /// </summary>
    Queue<HttpLoadOperation> request_queue = new Queue<HttpLoadOperation>();

    List<HttpLoadOperation> downloading_operations = new List<HttpLoadOperation>(MAX_CONCURRENT_CONNECTION);

    void Awake()
    {
        SetParent("SysManager");
    }

    void Update()
    {
        update_requests();

        update_downloads();
    }
    
    /// <summary>
    /// GETリクエスト
    /// </summary>
    public HttpLoadOperation RequestGet(string _url, ContentType _content_type)
    {
        var async_load_operation = HttpLoader.RequestGet(_url, _content_type);
        register_operation(_url, async_load_operation);
        return async_load_operation;
    }

    /// <summary>
    /// POSTリクエスト
    /// </summary>
    public AsyncLoadOperation RequestPost(string _url, Dictionary<string, string> _post_param, ContentType _content_type)
    {
        var async_load_operation = HttpLoader.RequestPost(_url, _content_type, _post_param);
        register_operation(_url, async_load_operation);
        return async_load_operation;
    }

    /// <summary>
    /// キャッシュから優先的に取得
    /// </summary>
    public AsyncLoadOperation RequestCacheOrDownload(string _url, ContentType _content_type, Hash128 _hash, uint _crc)
    {
        var async_load_operation = HttpLoader.RequestDownloadFromCacheOrDownloads(_url, _content_type, _hash, _crc);
        register_operation(_url, async_load_operation);
        return async_load_operation;
    }

    /// <summary>
    /// リクエストかダウンロード
    /// </summary>
    void register_operation(string _url, HttpLoadOperation _operation)
    {
        // The URL is not used here; entries are kept in request order only.
        request_queue.Enqueue(_operation);
    }

    /// <summary>
    /// update the download requestor
    /// </summary>
    void update_requests()
    {
        for (; ; ) {
            if (0 == request_queue.Count) {
                break;
            }
            if (MAX_CONCURRENT_CONNECTION <= downloading_operations.Count) {
                break;
            }

            HttpLoadOperation next_operation = request_queue.Dequeue();
            // Null operations, and ones already done while queued, are dropped without taking a
            // slot or being started.
            if (null != next_operation && !next_operation.IsDone) {
                downloading_operations.Add(next_operation);
                next_operation.RequestDownload();
            }
        }
    }

    /// <summary>
    /// update the downloads
    /// </summary>
    void update_downloads()
    {
        // process the download operations in reverse order
        for (int i = downloading_operations.Count - 1; 0 <= i; i--) {
            // Walking backwards lets RemoveAt shrink the list without shifting entries that are
            // still to be visited.
            HttpLoadOperation downloading_operation = downloading_operations[i];
            if (null == downloading_operation || downloading_operation.IsDone) {
                downloading_operations.RemoveAt(i);
            }
        }
    }
}
