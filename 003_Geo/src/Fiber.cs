/*
 * Wraps an IEnumerator coroutine so that it advances at most one step per Update call. When the
 * value last yielded is itself an IFiberWait that is still waiting, such as another Fiber, the
 * step is skipped, which lets one coroutine wait for another to finish. An exception thrown inside
 * the coroutine is logged, sets IsError and ends the fiber.
 */
using System.Collections;


/// <summary>
/// コルーチンを使う
/// </summary>
public class Fiber : IFiberWait {

    /// <summary>
    /// IEnumerator
    /// </summary>
    readonly IEnumerator fiber;

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="_fiber">ステートマシンの初期値に相当するオブジェクト。通常はメソッドを呼び出して取得する</param>
    public Fiber (IEnumerator _fiber) {
        this.fiber   = _fiber;
        // IsWait starts true so a fiber that has not yet been stepped counts as unfinished.
        this.IsWait = true;
        this.IsError = false;
    }

    public bool IsFinished {
        get { return !IsWait; }
    }

    /// <summary>
    /// エラーが起きたかどうかを表す
    /// </summary>
    public bool IsError { get; private set; }

    /// <summary>
    /// Fiber動作中かどうかを示すフラグ
    /// </summary>
    public bool IsWait { get; private set; }


    /// <summary>
    /// Fiberの更新をする
    /// </summary>
    /// <returns>true:動作中</returns>
    public bool Update() {

        IFiberWait wait_object = this.fiber.Current as IFiberWait;
        if (wait_object != null && wait_object.IsWait) {
            // nested
            this.IsWait = true;
        } else {
            try {
                // エラーが起きていなければMoveNextを呼ぶ。
                this.IsWait = fiber.MoveNext();
            } catch (System.Exception e) {
                // エラーが起きたら止める
                BugReportManager.SaveLogFile(e.ToString());
                this.IsError = true;
                this.IsWait  = false;
            }
        }

        return this.IsWait;
    }
}
