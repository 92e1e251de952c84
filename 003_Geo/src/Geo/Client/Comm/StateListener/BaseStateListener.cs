/*
 * Base class for the per-connection-state listeners. Each instance carries its ConnectionState and
 * two optional maps from event or response code to delegates. The maps stay null until a subclass
 * calls InitEventDictionary or InitResponseDictionary; while a map is null, registrations are
 * ignored and every packet of that kind goes to the empty OnUnexpected handlers. OnEventReceive
 * and OnOperationReturn look up the packet code and call the registered delegate. The base
 * OnOperationReturn and OnPeerStatusCallback always return NoChange, so state transitions come
 * only from subclass overrides.
 */
using System.Collections.Generic;

using Garnorex.Photon.Packet;

using Geo.Common;
using Geo.Common.PacketCode;
using Geo.Common.Packet;

namespace Geo.Client.Comm.StateListener
{
	//Base
	public class BaseStateListener : GeoLogicStrategy
	{
		/// <summary>
		/// Set only through SetState, which the subclasses call from their constructors.
		/// </summary>
		public ConnectionState		State{get; private set;}
		public virtual bool			sendPeerEnabled { get { return true; } }
		public virtual bool			updatePeerEnabled { get { return true; } }

		private Dictionary<EventCode,		EventDelegate> event_func;
		private Dictionary<ResponseCode,	ResponseDelegate> response_func;

		//Constructer
		public BaseStateListener (){}
		//なぜかprotected --> public へ、親クラスからはprotected以外ではアクセス出来ないという事か？？
		protected void SetState( ConnectionState _state )
		{
			State = _state;	//public
		}

		//================================================
		public virtual void OnEventReceive(PacketBase _packet)
		{
			EventDelegate no_throw;
			// A code registered with a null delegate is consumed silently; only codes with no
			// entry reach OnUnexpectedEventReceive.
			if( null != event_func && event_func.TryGetValue((EventCode)_packet.Code, out no_throw) )
			{
				if( null != no_throw )
				{
					no_throw( _packet );
				}
				return;
			}
			OnUnexpectedEventReceive( _packet );		//ここを通ると <EventCode> のエラー
		}
		
		//================================================
		public virtual ConnectionState OnOperationReturn(short _returncode, PacketBase _packet)
		{
			ResponseDelegate no_throw;
			// A failing return code skips the delegates, even when one is registered, and goes to
			// OnUnexpectedOperationError.
			if( IsSuccess( _returncode ) && null != response_func && response_func.TryGetValue((ResponseCode)_packet.Code, out no_throw) )
			{
				if( null != no_throw )
				{
					no_throw( _packet );
				}
				return ConnectionState.NoChange;
			}
			OnUnexpectedOperationError( _packet );							//ここを通ると <ResponseCode> のエラー
			return ConnectionState.NoChange;
		}

		//================================================
		public virtual ConnectionState OnPeerStatusCallback(MainPeerListener _parent_listener, ExitGames.Client.Photon.StatusCode _return_code)
		{
			return ConnectionState.NoChange;
		}

		//================================================
		protected void OnUnexpectedEventReceive(PacketBase _packet)
		{
		}

		//================================================
		protected void OnUnexpectedOperationError(PacketBase _packet)
		{
		}

		//================================================
		protected void OnUnexpectedPhotonReturn(PacketBase _packet)
		{
		}
		#region デリゲートセット系

		//================================================
		public void RegisterResponseDelegate(ResponseCode _code, ResponseDelegate _new_func)
		{
			//ResponseCodeごとのデリゲート呼び出し
			if( null == response_func )
			{
				// Without InitResponseDictionary, registration silently does nothing.
				return;
			}
			if( !response_func.ContainsKey(_code)	)					//指定したResponseCodeがResponseComponentDict内に無い
			{
				response_func.Add(_code, _new_func);					//新しくResponseCodeとデリゲートの対応をResponseComponentDictに追加
			}
			else	//対応したResponseCodeが存在している場合
			{
				if( null == response_func[_code] )					//対応したResponseCodeに対応したデリゲートが無い場合
				{
					response_func[_code] = _new_func;				//新しくResponseCodeとデリゲートの対応をResponseComponentDictに設定
				}
				else
				{
					// Delegates are combined, so registering the same method twice makes it run
					// twice per response.
					response_func[_code] += _new_func;					//対応したResponseCodeが存在しかつ、そのResponseCodeに対応するデリゲートも存在する場合はデリゲートを追加する
				}
			}
		}

		//================================================
		public bool UnRegistResponseDelegate(ResponseCode _code, ResponseDelegate _del_res_func)
		{
			if( null == response_func )
			{
				return false;
			}
			ResponseDelegate func;
			if (!response_func.TryGetValue(_code, out func))
			{
				return false;
			}
			if( null == func )
			{
				return false;
			}
			// Subtraction removes the last matching entry from the invocation list. If nothing
			// remains, the code is removed from the map entirely. The method returns true even
			// when the delegate was not registered.
			func -= _del_res_func;
			response_func.Remove(_code);
			if( null != func )
			{
				response_func.Add(_code, func);
			}
			return true;
		}
		//================================================
		public void RegisterEventDelegate(EventCode _code, EventDelegate _new_func)
		{
			//EventCodeごとのデリゲート呼び出し
			if( null != event_func )
			{
				EventDelegate	func;
				if ( !event_func.TryGetValue(_code, out func) )
				{
					// A new code stores _new_func as given, even when it is null.
					func = _new_func;								//nullが指定された場合を想定し、先に処理としては
				}
				else
				{
					if( null == func )
					{
						func = _new_func;
					} else
					{
						func += _new_func;
					}
					event_func.Remove(_code);
				}
				event_func.Add(_code, func);
			}
		}

		//================================================
		public bool UnRegistEventDelegate(EventCode _code, EventDelegate _delFunc)
		{
			if( null == event_func )
			{
				return false;
			}

			EventDelegate func;
			if (!event_func.TryGetValue(_code, out func))
			{
				return false;
			}
			if( null == func )
			{
				return false;
			}
			func -= _delFunc;
			event_func.Remove(_code);
			if( null != func )
			{
				event_func.Add(_code, func);
			}

			return true;
		}
		//================================================
		protected void InitEventDictionary()
		{
			event_func = new Dictionary<EventCode, EventDelegate>();
		}
		//================================================
		protected void InitResponseDictionary()
		{
			response_func = new Dictionary<ResponseCode, ResponseDelegate>();
		}
		#endregion

		//================================================
		public static bool IsSuccess( short _returncode )
		{
			// Only the OK code counts as success; any other value is treated as failure.
			return ( _returncode == (short)GameParameter.PhotonReturnCode.OK );
		}
	}
}
