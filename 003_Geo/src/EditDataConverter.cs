/// <summary>
/// Converts one exported enemy action into an EnemyTaskData by building one EnemyActionPartData per
/// part, in array order, together with its collision data and effects.
/// </summary>
public static class EditDataConverter {
	public static EnemyTaskData ToEnemyTaskData(EnemyEditor.ExportEditDataAction _action_data) {
		EnemyTaskData task_data = new EnemyTaskData();
		for (int i = 0; i < _action_data.arrayPart.Length; i++) {
			EnemyEditor.ExportEditDataPart part = _action_data.arrayPart[i];
			Geo.Common.Enemy.EnemyActionPartType part_type = part.partType;
			EnemyActionPartData part_data = new EnemyActionPartData(part.animation, part_type, part.buffer, part.useBaseMotion, part.disablePushBack, part.animationMove);
			part_data.SetCollisionData(part.arrayCollisionData);
			// Reads arrayEffect.Length, so every part needs a non-null effect array.
			for (int j = 0; j < part.arrayEffect.Length; j++) {
				EffectParameter effect = new EffectParameter(part.arrayEffect[j]);
				part_data.AddEffectData(effect);
			}
			// Sorting runs once, after all effects of the part have been added.
			part_data.SortEffectData();
			task_data.AddPartData(part_data);
		}
		return task_data;
	}
}
