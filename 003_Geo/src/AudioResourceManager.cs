/*
 * Caches loaded audio by integer id on top of ObjectCacheManager. Add wraps a ResourceHolder in an
 * AudioResourceCache, stores the holder's AudioClip in dic_audio_clip and registers the cache.
 * When a cache is disposed, it disposes its holder and calls back into AudioClipRemove, so the
 * clip dictionary follows the lifetime of the cache objects. AddLoading counts requests that
 * arrive while an id is still loading, and Add replays that count as GetCache calls after
 * registering.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音オブジェクトのキャッシュを管理する.
/// </summary>
public class AudioResourceManager : ObjectCacheManager<int, AudioResourceManager.AudioResourceCache>
{
    /// <summary>
    /// キャッシュするオブジェクト.
    /// </summary>
    public class AudioResourceCache : ObjectCache
    {
        /// <summary>
        /// 管理するリソース.
        /// </summary>
        private ResourceHolder resource_holder;
        /// <summary>
        /// オブジェクト識別ID.
        /// </summary>
        private readonly int se_id;

		/// <summary>
		/// 親.
		/// </summary>
		private readonly AudioResourceManager parent_manager;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="_resource_holder">Resource holder.</param>
        /// <param name="_se_id">オブジェクト識別ID.</param>
        /// <param name="_parent_manager">Parent manager.</param>
		public AudioResourceCache(ResourceHolder _resource_holder, int _se_id, AudioResourceManager _parent_manager)
        {
            resource_holder = _resource_holder;
            parent_manager = _parent_manager;
            se_id = _se_id;
        }

        /// <summary>
        /// 削除処理.
        /// </summary>
        protected override void on_dispose()
        {
            // The holder is cleared after its first disposal, so a second on_dispose neither
            // disposes it again nor removes the clip entry twice.
            if (resource_holder != null)
            {
                resource_holder.Dispose();
                resource_holder = null;

                // Removes the clip stored under the same id in the parent, so GetAudioClip returns
                // null for this id once its cache object is disposed.
                parent_manager.AudioClipRemove(se_id);
            }
        }
    }

    /// <summary>
    /// 保存する音声クリップ.
    /// </summary>
    private Dictionary<int, AudioClip> dic_audio_clip = new Dictionary<int, AudioClip>();

    /// <summary>
    /// ロード中に来たSE番号.
    /// </summary>
    private Dictionary<int, int> dic_loading_se_id = new Dictionary<int, int>();

    /// <summary>
    /// 要素の追加.
    /// </summary>
    /// <param name="_id">要素に設定するID.</param>
    /// <param name="_resource_holder">要素の値.</param>
    /// <returns>値を登録できたか?.</returns>
    public bool Add(int _id, ResourceHolder _resource_holder)
    {
        var target_object = new AudioResourceCache(_resource_holder, _id, this);

        // If a clip is already stored for this id, the first one is kept and the new holder's clip
        // is not read, but a new cache object is still created and passed to RegisterCache.
        if (!dic_audio_clip.ContainsKey(_id))
        {
            var target_clip = _resource_holder.GetResource<AudioClip>();
            dic_audio_clip.Add(_id, target_clip);
        }

        // 登録されたもののみ真が返る.
        var is_added = RegisterCache(_id, target_object);

        // 登録した後にロード中に来たSE番号を確認する.
        if (dic_loading_se_id.ContainsKey(_id))
        {
            // すでにロード済みの場合は、ロード開始の回数分呼び出す.
            for (int i = 0; i < dic_loading_se_id[_id]; i++)
            {
                // ロード中に来たSe番号はキャッシュの数のみ来ている.
                GetCache(_id);
            }

            // The counter is dropped after the replay, so a later Add for the same id does not
            // repeat these GetCache calls.
            dic_loading_se_id.Remove(_id);
        }

        // This is RegisterCache's result only; the clip dictionary update and the replay above
        // happen whether or not registration succeeded.
        return is_added;
    }

    /// <summary>
    /// ロード中のSE番号を追加する.
    /// </summary>
    /// <param name="_id">SE番号.</param>
    public void AddLoading(int _id)
    {
        // The first request during a load stores 1 and each further one adds 1; three calls leave
        // 3, and Add then makes three GetCache calls.
        if (!dic_loading_se_id.ContainsKey(_id))
        {
            dic_loading_se_id.Add(_id, 1);
        }
        else
        {
            dic_loading_se_id[_id]++;
        }
    }

    /// <summary>
    /// 音声クリップをリソースマネージャから読出す.
    /// </summary>
    /// <param name="_id">アセットバンドル固有ID.</param>
    /// <returns>読出した音声クリップ.</returns>
    public AudioClip GetAudioClip(int _id)
    {
        AudioClip clip;
        // A missing id yields null instead of throwing.
        if (!dic_audio_clip.TryGetValue(_id, out clip))
        {
            return null;
        }
        return clip;
    }

    /// <summary>
    /// 指定した音リソースを破棄する.
    /// </summary>
    /// <param name="_id">破棄するオブジェクトのID.</param>
    public void AudioClipRemove(int _id)
    {
		// An id with no stored clip is ignored, so a repeated removal is harmless.
		if (!dic_audio_clip.ContainsKey (_id)) {
			return;
		}
        dic_audio_clip.Remove(_id);
    }
}
