/*
 * Keeps a list of Fibers and steps each one once per Update call, dropping those that have
 * finished or failed, and reports whether any remain. Coroutines can be added raw and wrapped
 * here, or as existing Fiber objects. They can also be removed or checked for membership.
 */
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// フィーバを管理する
/// </summary>
public class FiberSet {
    List<Fiber>   fiberlist;


    public FiberSet() {
        this.fiberlist = new List<Fiber>();
    }


    /// <summary>
    /// フィーバの数
    /// </summary>
    public int Count { get { return this.fiberlist.Count; } }


    /// <summary>
    /// 毎フレーム呼ぶ
    /// </summary>
    /// <returns>フィーバが残っているか</returns>
    public bool Update() {

        // The bound is read again on every pass, so a fiber appended by another fiber during this
        // loop is stepped in the same call.
        for (int i = 0; i < fiberlist.Count; i++) {
            Fiber fiber = fiberlist[i];
            fiber.Update();

            if (!fiber.IsWait) {
                // 終わったら消す
                fiberlist.RemoveAt(i--);
            }
        }

        return (fiberlist.Count > 0);
    }

    /// <summary>
    /// コルーチンを新しいフィーバーに登録する
    /// </summary>
    public Fiber AddFiber(IEnumerator _fiber) {
        Fiber t = new Fiber(_fiber);
        this.fiberlist.Add(t);
        return t;
    }

    public Fiber AddFiber(Fiber _fiber) {
        this.fiberlist.Add(_fiber);
        return _fiber;
    }

    /// <summary>
    /// 特定のフィーバを外す
    /// </summary>
    /// <returns>あったかどうか</returns>
    public bool Remove(Fiber _fiber) {
        return this.fiberlist.Remove(_fiber);
    }

    /// <summary>
    /// 全員外す
    /// </summary>
    public void Clear() {
        this.fiberlist.Clear();
    }

    /// <summary>
    /// そのフィーバーあるか？
    /// </summary>
    public bool Contains(Fiber _fiber) {
        return this.fiberlist.Contains(_fiber);
    }
}
