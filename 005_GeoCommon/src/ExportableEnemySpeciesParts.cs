/*
 * Holds the settings of one enemy body part: id, name, stagger and tumble reactions, and tumble
 * time. The parameterless constructor and settable properties let XmlSerializer build it, and the
 * defaults come from the id constructor. Clone uses the copy constructor.
 */
using Geo.Common.Enemy;
using Geo.Common.GameParameter;

namespace Geo.Common
{
    /// <summary>
    /// 敵キャラの部位情報
    /// </summary>
    public class ExportableEnemySpeciesParts
    {
        /// <summary>
        /// 部位ID
        /// </summary>
        public EnemyPartsId Id { get; set; }

        /// <summary>
        /// 部位名
        /// </summary>
        public string Name { get; set; }

        public EnemyActionID StaggerActionType { get; set; }

        public EnemyActionID TumbleActionType { get; set; }

        /// <summary>
        /// 転倒時間
        /// </summary>
        public float TumbleTime { get; set; }

        /// <summary>
        /// This chains so that parts created by XmlSerializer get the same defaults, and values
        /// missing from the XML keep them.
        /// </summary>
        public ExportableEnemySpeciesParts() 
            :this(default(EnemyPartsId))
        {
        }

        public ExportableEnemySpeciesParts(EnemyPartsId partId)
        {
            Id = partId;
            Name = "";
            StaggerActionType = EnemyActionID.DAMAGE_NORMAL;
            TumbleActionType = EnemyActionID.TUMBLE_A;
            TumbleTime = 15.0f;
        }
        /// <summary>
        /// The five properties are copied one by one, so a property added later must be added here
        /// as well or Clone will drop it.
        /// </summary>
        public ExportableEnemySpeciesParts(ExportableEnemySpeciesParts original)
        {
            Id = original.Id;
            Name = original.Name;
            TumbleActionType = original.TumbleActionType;
            StaggerActionType = original.StaggerActionType;
            TumbleTime = original.TumbleTime;
        }
        public ExportableEnemySpeciesParts Clone()
        {
            return new ExportableEnemySpeciesParts(this);
        }
    };
}
