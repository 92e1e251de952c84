/*
 * Base contract that many player units here extend: each reports its operation unit type and
 * whether it is public, and SetReferences sets its lower-level component references.
 */
using UnityEngine;

public interface IPlayerOperationUnit
{
    //---------------------------------------------------
    // properties.
    //---------------------------------------------------
    //! このインスタンスが、操作が可能かどうか.
    OperationUnitType OperationUnitType { get; }

    //! GameObject として公開しているかどうか.
    bool IsPublic { get; }

    //---------------------------------------------------
    // functions.
    //---------------------------------------------------
    //! 下層 Component 参照を設定する.
    void SetReferences();
}
