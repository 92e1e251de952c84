/*
 * Keeps the client's copy of the credit balance and pushes every change to the UI. Awake registers
 * a handler for MoneyData events that adds each event's delta to the balance.
 * TaldavexCreditDataReq sends a request; its response overwrites the balance with the received
 * value and marks the request as received. Both paths end in ChangeTaldavexCredit, which asks the
 * shop, forge and sub-menu managers, and the status bar when it exists, to redraw the credit.
 */
using UnityEngine;

using Geo.Common.GameParameter;
using Geo.Common.MasterData;
using Geo.Common.PacketCode;

using Geo.Client.Comm;
using Geo.Client.TreasureBox;
using Geo.Common.Equip;
using Geo.Common.Packet;



public class CreditManager : SingletonMonoBehaviour<CreditManager>
{
    /// <summary>
    /// 最大フェンリルクレジット
    /// </summary>
    public const long MAX_TALDAVEX_CREDIT = 999999999;
    /// <summary>
    /// 現在のフェンリルクレジット
    /// </summary>
    public long taldavexCredit { get; private set; }
	/// <summary>
	/// フェンリルクレジットがリクエストを受け取ったかどうか
	/// </summary>
	public bool isTaldavexCreditRequestRecieved { get; private set; }

	// ======================================================================== //
	#region Unity Method

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		SetParent("GameManager");

        Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(ConnectionState.WorldEntered, EventCode.MoneyData, change_taldavex_credit_data_event);

		// Starting balance, kept until the first MoneyData response replaces it or an event
		// adjusts it.
		taldavexCredit = 100;
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
	}

	#endregion // Unity Method
	// ======================================================================== //

	/// <summary>
	/// フェンリルクレジット変更を受け取ったとき用
	/// </summary>
	void change_taldavex_credit_data_event(Garnorex.Photon.Packet.PacketBase _packet_event)
	{
        ChangeMoneyEvent packet = (ChangeMoneyEvent)_packet_event;
        // A null packet leaves both the balance and the UI untouched.
        if (packet == null)
        {
            return;
        }

        // The delta is added without clamping to MAX_TALDAVEX_CREDIT or zero.
        this.taldavexCredit += packet.DeltaMoney;

        ChangeTaldavexCredit();
	}


	/// <summary>
	/// フェンリルクレジットをリクエストするよ
	/// </summary>
	public void TaldavexCreditDataReq()
	{
        MoneyDataRequest packet = new MoneyDataRequest();

		// Cleared before sending, so anything polling isTaldavexCreditRequestRecieved sees false
		// until taldavex_credit_data_res runs.
		isTaldavexCreditRequestRecieved = false;
        ReqResTimeoutTask.Create(packet, (byte)EventCode.MoneyData, taldavex_credit_data_res);
	}


	/// <summary>
	/// フェンリルクレジットをゲットしたして、UI表示に反映させるよ
	/// </summary>
	void taldavex_credit_data_res(ReqResTimeoutResult _result, Garnorex.Photon.Packet.PacketBase _packet_res)
	{
        MoneyDataResponse packet = (MoneyDataResponse)_packet_res;
        if (packet != null)
        {
            this.taldavexCredit = packet.CurrentMoney;
        }

        // The timeout result is not inspected. When no response packet is given, the old balance
        // stays, yet the UI is still refreshed and the flag still becomes true.
        ChangeTaldavexCredit();

		isTaldavexCreditRequestRecieved = true;
	}

	/// <summary>
	/// フェンリルクレジットが変わったよ
	/// </summary>
	public void ChangeTaldavexCredit()
	{
		SingletonMonoBehaviour<ShopMenuManager>.Instance.UIRefreshTaldavexCredit();
		SingletonMonoBehaviour<ForgeManager>.Instance.UIRefreshTaldavexCredit();
        SingletonMonoBehaviour<SubMenuManager>.Instance.UIRefreshTaldavexCredit();

        // Only the status bar is checked for existence before use; the other three managers are
        // called directly.
        if (SingletonDeletableMonoBehaviour<UIStatusBar>.IsEntityInstance)
	    {
            SingletonDeletableMonoBehaviour<UIStatusBar>.Instance.UIRefreshTaldavexCredit();
	    }
	}
}
