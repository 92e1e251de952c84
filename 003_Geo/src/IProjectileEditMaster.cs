/*
 * Projectile edit entry: derived projectiles as an array, looked up by priority or derived from a
 * base priority.
 */
using Geo.Common;

// プロジェクタイル EDIT 情報表現型
internal interface IProjectileEditMaster {

    //! EDIT ID
    int EditID { get; }
    DerivedProjectileItem[] arrayProjectile { get; }

    DerivedProjectileItem GetProjectile(EditProjectilePriority _priority);

    DerivedProjectileItem[] GetDeriveData(EditProjectilePriority _base_priority);
}
