/*
 * Defines a serializable enemy edit tree (root, action, part, effect) in two forms. The EditData
 * classes hold the fields, and the ExportEditData classes add child arrays, with float arrays for
 * effect vectors. Constructors copy between the two forms. The sized Export constructors allocate
 * child arrays of null entries for the caller to fill. ExportEditDataCollision flattens a
 * CapsuleSaveData into plain fields.
 */
using UnityEngine;

namespace EnemyEditor {
	[System.Serializable]
	public class EditDataRoot {
		public int unitID;
		public int baseSpeciesID;

		public EditDataRoot() {
		}

		/// <summary>
		/// Copies only the IDs; the action array is not carried over.
		/// </summary>
		public EditDataRoot(ExportEditDataRoot _data) {
			unitID = _data.unitID;
			baseSpeciesID = _data.baseSpeciesID;
		}
	}

	[System.Serializable]
	public class EditDataAction {
		public byte actionID;

		public EditDataAction() {
		}

		public EditDataAction(ExportEditDataAction _data) {
			actionID = _data.actionID;
		}
	}

	[System.Serializable]
	public class EditDataPart {
		public int partID;
		public string animation = "dummy_name";
		public Geo.Common.Enemy.EnemyActionPartType partType = default(Geo.Common.Enemy.EnemyActionPartType);
		public float buffer;
		public bool useBaseMotion;
		public bool disablePushBack;
		/// <summary>
		/// The copy constructors assign this array by reference, so the two copies share one array.
		/// </summary>
		public float[] animationMove = new float[3];

		public EditDataPart() {
		}

		public EditDataPart(ExportEditDataPart _data) {
			partID = _data.partID;
			animation = _data.animation;
			partType = _data.partType;
			buffer = _data.buffer;
			useBaseMotion = _data.useBaseMotion;
			disablePushBack = _data.disablePushBack;
			animationMove = _data.animationMove;
		}
	}

	[System.Serializable]
	public class EditDataEffect {
		public string EffectID = "dummy_ID";
		public bool isTrail;
		public bool isScreenEffect;
		public bool attachToBone;
		public string targetBone = "dummy_name";
		public float time;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale;
		public float seVolume;

		public EditDataEffect() {
		}

		public EditDataEffect(ExportEditDataEffect _data) {
			EffectID = _data.EffectID;
			isTrail = _data.isTrail;
			isScreenEffect = _data.isScreenEffect;
			attachToBone = _data.attachToBone;
			targetBone = _data.targetBone;
			time = _data.time;
			// The export arrays must have at least three elements; indices 0 to 2 become x, y and
			// z.
			position = new Vector3(_data.arrayPosition[0], _data.arrayPosition[1], _data.arrayPosition[2]);
			rotation = new Vector3(_data.arrayRotation[0], _data.arrayRotation[1], _data.arrayRotation[2]);
			scale = new Vector3(_data.arrayScale[0], _data.arrayScale[1], _data.arrayScale[2]);
			seVolume = _data.seVolume;
		}
	}

	[System.Serializable]
	public class ExportEditDataRoot : EditDataRoot {
		public ExportEditDataAction[] arrayAction = new ExportEditDataAction[0];

		public ExportEditDataRoot() {
		}

		public ExportEditDataRoot(EditDataRoot _data, int _array_size) {
			unitID = _data.unitID;
			baseSpeciesID = _data.baseSpeciesID;
			// Entries start as null; the caller fills each slot.
			arrayAction = new ExportEditDataAction[_array_size];
		}
	}

	[System.Serializable]
	public class ExportEditDataAction : EditDataAction {
		public ExportEditDataPart[] arrayPart = new ExportEditDataPart[0];

		public ExportEditDataAction() {
		}

		public ExportEditDataAction(EditDataAction _data, int _array_size) {
			actionID = _data.actionID;
			arrayPart = new ExportEditDataPart[_array_size];
		}
	}

	[System.Serializable]
	public class ExportEditDataPart : EditDataPart {
		public ExportEditDataEffect[] arrayEffect;
		public CollisionTimeLineExportData[] arrayCollisionData;

		/// <summary>
		/// Resets the inherited defaults; arrayEffect and arrayCollisionData stay null here.
		/// </summary>
		public ExportEditDataPart() {
			animation = "dummy_name";
			partType = default(Geo.Common.Enemy.EnemyActionPartType);
		}

		public ExportEditDataPart(EditDataPart _data, int _array_size) {
			partID = _data.partID;
			animation = _data.animation;
			useBaseMotion = _data.useBaseMotion;
			disablePushBack = _data.disablePushBack;
			partType = _data.partType;
			buffer = _data.buffer;
			animationMove = _data.animationMove;
			arrayEffect = new ExportEditDataEffect[_array_size];
		}
	}

	[System.Serializable]
	public class ExportEditDataEffect {
		public string EffectID = "dummy_ID";
		public bool isTrail;
		public bool isScreenEffect;
		public bool attachToBone;
		public string targetBone = "dummy_name";
		public float time;
		public float[] arrayPosition = new float[3];
		public float[] arrayRotation = new float[3];
		/// <summary>
		/// Export defaults differ from EditDataEffect: scale 1,1,1 and volume 1, instead of a zero
		/// vector and 0.
		/// </summary>
		public float[] arrayScale = new float[] { 1f, 1f, 1f };
		public float seVolume = 1f;

		public ExportEditDataEffect() {
		}

		public ExportEditDataEffect(EditDataEffect _data) {
			EffectID = _data.EffectID;
			isTrail = _data.isTrail;
			isScreenEffect = _data.isScreenEffect;
			attachToBone = _data.attachToBone;
			targetBone = _data.targetBone;
			time = _data.time;
			arrayPosition = new float[] { _data.position.x, _data.position.y, _data.position.z };
			arrayRotation = new float[] { _data.rotation.x, _data.rotation.y, _data.rotation.z };
			arrayScale = new float[] { _data.scale.x, _data.scale.y, _data.scale.z };
			seVolume = _data.seVolume;
		}
	}

	[System.Serializable]
	public class ExportEditDataCollision {
		public int eventAttribute;
		public float startTime;
		public float endTime;
		public int eventDataIndex;
		public int groupId;
		public int attackParamId;
		public bool isKeepAtTheLoop;
		public string boneName;
		public float[] offsetPostion;
		public float[] rotateAngle;
		public float capsuleRadius;
		public float capsuleHeight;

		public ExportEditDataCollision() {
			eventAttribute = 0;
			startTime = 0f;
			endTime = 0f;
			eventDataIndex = 0;
			groupId = 0;
			attackParamId = 0;
			isKeepAtTheLoop = false;
			boneName = string.Empty;
			offsetPostion = new float[3];
			rotateAngle = new float[3];
			capsuleRadius = 0f;
			capsuleHeight = 0f;
		}

		/// <summary>
		/// Maps capsule fields by their different names (beginSecond to startTime, jointName to
		/// boneName, capsuleGroupId to groupId), and takes the event index from the caller.
		/// </summary>
		public ExportEditDataCollision(CapsuleSaveData _edit_data, int _current_part, int _evet_data_index) {
			eventAttribute = _edit_data.eventAttribute;
			startTime = _edit_data.beginSecond;
			endTime = _edit_data.endSecond;
			eventDataIndex = _evet_data_index;
			groupId = _edit_data.capsuleGroupId;
			attackParamId = _edit_data.attackParamId;
			isKeepAtTheLoop = _edit_data.isKeepAtTheLoop;
			boneName = _edit_data.jointName;
			offsetPostion = new float[] { _edit_data.offsetPosition.x, _edit_data.offsetPosition.y, _edit_data.offsetPosition.z };
			rotateAngle = new float[] { _edit_data.rotateAngle.x, _edit_data.rotateAngle.y, _edit_data.rotateAngle.z };
			capsuleRadius = _edit_data.capsuleRadius;
			capsuleHeight = _edit_data.capsuleHeight;
		}
	}
}
