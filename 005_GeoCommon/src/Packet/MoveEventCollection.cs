/*
 * Packs many movement updates into one event as parallel arrays: one id per move, positions
 * flattened at three floats per move, and one rotation, muzzle direction and camera rotation per
 * move. The list constructor builds these arrays from MoveEvent objects, and ForEach or
 * GetMoveEvents unpack them again by index. Both readers take the move count from FieldObjectIds
 * and assume every other array matches it. SetValue and GetPacket handle each array independently,
 * reading it only when its key is present and writing it only when it is non-null.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.PacketCode;
namespace Geo.Common.Packet
{

	/// <summary>
	/// Event Host-Client
	/// 
	/// 移動の複合集　.
	/// </summary>
	[PacketAutoSerialize]
	public class MoveEventCollection : EventPacketBase
	{
		/// <summary>
		/// 座標の配列の数　.
		/// </summary>
		public const int PositionArraySize = 3;

		/// <summary>
		/// Foreachでメソッドを渡すときの宣言　.
		/// </summary>
		/// <param name='fieldObjectId'>
		/// オブジェクトのID　.
		/// </param>
		/// <param name='position'>
		/// 座標　.
		/// </param>
		/// <param name='rotationYDegree'>
		/// 角度　.
		/// </param>
		public delegate void ForEachAction(FieldObjectId fieldObjectId, float[] position, float rotationYDegree, float muzzleDirection, float cameraRotation);

		/// <summary>
		/// Byte keys for each array; the enum values follow on from 0, so inserting a member
		/// renumbers the keys after it.
		/// </summary>
		private enum ParameterCode : byte
		{
			/// <summary>
			/// （@FieldObjectId[]）
			/// 
			/// フィールド上のオブジェクトIDの配列　.
			/// </summary>
			FieldObjectIds = 0,
			
			/// <summary>
			/// （float[@PositionArraySize * n]）
			/// 
			/// 移動後の座標　.
			/// </summary>
			Posistions,
			
			/// <summary>
			/// （float[]）
			/// 
			/// 移動後の角度（Yで回転）　.
			/// </summary>
			Rotations,
			
			/// <summary>
			/// （float[]）
			/// 
			/// 銃口方向
			/// </summary>
			MuzzleDirections,

			/// <summary>
			/// （float[]）
			/// 
			/// カメラの向き
			/// </summary>
			CameraRotationYs,
		}

		/// <summary>
		/// Fixed event code that marks a packet as this type.
		/// </summary>
		public override Geo.Common.PacketCode.EventCode PacketCode { get { return Geo.Common.PacketCode.EventCode.MoveCollection; } }
		
		/// <summary>
		/// フィールド上のオブジェクトIDの配列　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code=(byte)ParameterCode.FieldObjectIds, IsOptional=true)]
		public FieldObjectId[] FieldObjectIds
		{
			set;
			get;
		}
		
		/// <summary>
		/// 移動後の座標　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code=(byte)ParameterCode.Posistions, IsOptional=true)]
		public float[] PositionParameters
		{
			set;
			get;
		}
		
		/// <summary>
		/// 移動後の角度（Yで回転）　.
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code=(byte)ParameterCode.Rotations, IsOptional=true)]
		public float[] Rotations
		{
			set;
			get;
		}
		
		/// <summary>
		/// 銃口方向
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code=(byte)ParameterCode.MuzzleDirections, IsOptional=true)]
		public float[] MuzzleDirections
		{
			set;
			get;
		}

		/// <summary>
		/// カメラの向き
		/// </summary>
		[Garnorex.Photon.Packet.PacketParameter (Code=(byte)ParameterCode.CameraRotationYs, IsOptional=true)]
		public float[] CameraRotationYs
		{
			set;
			get;
		}

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public MoveEventCollection()
			: base()
		{
		}

		public MoveEventCollection(List<MoveEvent> moves)
		{
			// All five arrays are sized from the same count so index i refers to the same move in
			// each.
			this.FieldObjectIds = new FieldObjectId[moves.Count];
			// Positions are flattened: with 2 moves the array has 6 floats, and move 1 occupies
			// indices 3, 4 and 5. An empty list yields zero-length arrays.
			this.PositionParameters = new float[moves.Count * PositionArraySize];
			this.Rotations = new float[moves.Count];
			this.MuzzleDirections = new float[moves.Count];
			this.CameraRotationYs = new float[moves.Count];
			// Each move needs at least three position components, or the reads below throw
			// IndexOutOfRangeException.
			for (int i = 0; i < moves.Count; ++i)
			{
				this.FieldObjectIds[i] = moves[i].FieldObjectId;
				// Move i starts at i * PositionArraySize; x, y and z follow at offsets 0, 1 and 2.
				this.PositionParameters[i * PositionArraySize] = moves[i].Position[0];
				this.PositionParameters[i * PositionArraySize + 1] = moves[i].Position[1];
				this.PositionParameters[i * PositionArraySize + 2] = moves[i].Position[2];
				this.Rotations[i] = moves[i].RotationYDegree;
				this.MuzzleDirections[i] = moves[i].MuzzleDirection;
				this.CameraRotationYs[i] = moves[i].CameraRotationY;
			}
		}

		/// <summary>
		/// コンストラクタ　.
		/// </summary>
		/// <param name='parameters'>
		/// パラメータ　.
		/// </param>
		public MoveEventCollection(Dictionary<byte, object> parameters)
			: base(parameters)
		{
		}

		/// <summary>
		/// Foreachで内部ループ外でメソッドを渡す　.
		/// </summary>
		/// <param name='action'>
		/// import: fieldObjectId オブジェクトのID　.
		/// import: position 座標　.
		/// import: rotationDegree 角度　.
		/// </param>
		public void ForEach(ForEachAction action)
		{
			// The count comes from FieldObjectIds only; a shorter companion array throws
			// IndexOutOfRangeException, and a null FieldObjectIds throws NullReferenceException.
			for (int moveCount = 0; moveCount < FieldObjectIds.Length; ++moveCount)
			{
				FieldObjectId fieldObjectId = FieldObjectIds [moveCount];
				// A fresh array per move, so the callback may keep it without later moves
				// overwriting it.
				float[] position = new float[PositionArraySize];
				// Copies the three floats for this move, for example indices 6 to 8 for move 2.
				Array.Copy(this.PositionParameters, moveCount * PositionArraySize, position, 0, position.Length);
				float rotationDegree = this.Rotations[moveCount];
				float muzzleDirection = this.MuzzleDirections[moveCount];
				float cameraRotation = this.CameraRotationYs[moveCount];
				// Invoked once per move in array order.
				action(fieldObjectId, position, rotationDegree, muzzleDirection, cameraRotation);
			}
		}

		/// <summary>
		/// MoveEventにパラメータを編纂　.
		/// </summary>
		/// <returns>
		/// 複数のMoveEvent　.
		/// </returns>
		[Obsolete]
		public MoveEvent[] GetMoveEvents()
		{
			// Same unpacking as ForEach, but collected into new MoveEvent objects.
			MoveEvent[] moveEvents = new MoveEvent[this.FieldObjectIds.Length];

			for (int moveCount = 0; moveCount < moveEvents.Length; ++moveCount) {
				FieldObjectId fieldObjectId = FieldObjectIds [moveCount];
				// The literal 3 has the same value as PositionArraySize.
				float[] position = new float[3];
				Array.Copy (this.PositionParameters, moveCount * 3, position, 0, position.Length);
				float rotation = Rotations [moveCount];
				float muzzleDirection = this.MuzzleDirections[moveCount];
				float cameraRotation = this.CameraRotationYs[moveCount];
				moveEvents [moveCount] = new MoveEvent (fieldObjectId, position, rotation, muzzleDirection, cameraRotation);
			}

			return moveEvents;
		}
		
		/// <summary>
		/// パラメータを設定　.
		/// </summary>
		/// <param name='parameters'>
		/// 設定するパラメータテーブル　.
		/// </param>
		/// <returns>
		/// true：正しいパラメータの設定　false：パラメーターの指定が異常　.
		/// </returns>
		public override bool SetValue(Dictionary<byte, object> parameters)
		{
			if ( parameters.ContainsKey((byte)ParameterCode.FieldObjectIds ) == true )
			{
				// The ids arrive as a plain int array; if the value is of another type, as yields
				// null and the Length read below throws.
				int[] idArray = parameters[(byte)ParameterCode.FieldObjectIds] as int[];
				FieldObjectId[] fieldObjectIds = new FieldObjectId[idArray.Length];
				for ( int i = 0; i < idArray.Length; i++ )
				{
					fieldObjectIds[i] = new FieldObjectId( idArray[i] );
				}
				this.FieldObjectIds = fieldObjectIds;
			}
			if ( parameters.ContainsKey((byte)ParameterCode.Posistions) == true )
			{
				// The received array is stored directly, with no check that its length is three
				// times the id count.
				this.PositionParameters = (float[])parameters[(byte)ParameterCode.Posistions];
			}
			if ( parameters.ContainsKey((byte)ParameterCode.Rotations) == true )
			{
				this.Rotations = (float[])parameters[(byte)ParameterCode.Rotations];
			}
			if ( parameters.ContainsKey((byte)ParameterCode.MuzzleDirections) == true )
			{
				this.MuzzleDirections = (float[])parameters[(byte)ParameterCode.MuzzleDirections];
			}
			if ( parameters.ContainsKey((byte)ParameterCode.CameraRotationYs) == true )
			{
				this.CameraRotationYs = (float[])parameters[(byte)ParameterCode.CameraRotationYs];
			}

			// Always reports success; missing keys simply leave the current arrays in place.
			return true;
		}

		/// <summary>
		/// 送信できるパラメータに変換　.
		/// </summary>
		/// <returns>
		/// 送信できるパラメータ　.
		/// </returns>
		public override Dictionary<byte, object> GetPacket()
		{
			Dictionary<byte, object> param = new Dictionary<byte, object>();

			// Null arrays are skipped, so only the arrays that are set are sent.
			if ( FieldObjectIds != null )
			{
				int[] idArray = new int[FieldObjectIds.Length];
				for ( int i = 0; i < FieldObjectIds.Length; i++ )
				{
					// Ids go out as ints, the form SetValue expects to read back.
					idArray[i] = FieldObjectIds[i].Value;
				}
				param[(byte)ParameterCode.FieldObjectIds] = idArray;
			}
			if ( PositionParameters != null )
			{
				param[(byte)ParameterCode.Posistions] = this.PositionParameters;
			}
			if ( Rotations != null )
			{
				param[(byte)ParameterCode.Rotations] = this.Rotations;
			}
			if ( MuzzleDirections != null )
			{
				param[(byte)ParameterCode.MuzzleDirections] = this.MuzzleDirections;
			}
			if ( CameraRotationYs != null )
			{
				param[(byte)ParameterCode.CameraRotationYs] = this.CameraRotationYs;
			}

			// The position and angle arrays are placed in the dictionary as they are, not copied.
			return param;
		}
	}
}
