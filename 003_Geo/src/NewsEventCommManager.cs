/*
 * Registers a handler for NEWS events in the WorldEntered state when the singleton is built and
 * turns each event into a UI reaction. Mail or new friends set a news badge on the community menu,
 * and forced disconnection or a duplicate login opens an error dialog. Both dialog paths end in a
 * forced disconnect scene change, either from the Close button or, for maintenance, straight away.
 */
using System;

using Garnorex.Photon.Packet;

using Geo.Client.Comm;
using Geo.Client.Comm.StateListener;
using Geo.Common.Packet;
using Geo.Common.PacketCode;
using Geo.Client.Menu.ErrorDialog.Base;

/// <summary>
/// Newsイベントの通信を管理するクラス
/// </summary>
public partial class NewsEventCommManager : Singleton<NewsEventCommManager>
{

	// ------------------------------------------------------------
	// コンストラクタ

	public NewsEventCommManager()
	{
		// NewsEventで、期待するPACKETが帰ってきた際のDelegate設定
		Singleton<CommunicationBehaviour>.Instance.RegisterEventDelegate(Geo.Client.Comm.ConnectionState.WorldEntered, EventCode.NEWS, this.on_news_event);
	}


	private void on_news_event(PacketBase _packet_base)
	{
		// A null result from check_and_get_packet ends handling with no UI change.
		NewsEvent event_packet = check_and_get_packet<NewsEvent>(EventCode.NEWS, _packet_base);
		if(event_packet == null) return;

		switch(event_packet.Type)
		{
			case NewsEvent.NewsType.MAIL:
				// A count of zero leaves the badge as it is; this handler never clears it.
				if(event_packet.MailCount > 0)
				{
					SingletonMonoBehaviour<SubMenuManager>.Instance.SetActiveNews(SubMenuManager.SubMenu.Community, true);
				}
				break;
			case NewsEvent.NewsType.FRIEND:
				if(event_packet.FriendPlayerIds != null && event_packet.FriendPlayerIds.Length > 0)
				{
					SingletonMonoBehaviour<SubMenuManager>.Instance.SetActiveNews(SubMenuManager.SubMenu.Community, true);
					
					// The friend count shown is the number of ids in this event, e.g. three ids
					// give 3.
					Singleton<CommunityMenuManager>.Instance.SetFriendNewCount(event_packet.FriendPlayerIds.Length);
				}
				break;
			case NewsEvent.NewsType.FORCE_DISCONNECT:
				string title = string.Empty;
				string massage = string.Empty;
				System.Action callback = null;

				// For a reason other than BAN or MAINTENANCE, title and message stay empty and the
				// button has no callback, yet the dialog is still shown.
				switch(event_packet.ForceDisconnectReason)
				{
					case ForceDisconnectReasonType.BAN:
						title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.TitleYouBAN);
						massage = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.MessageYouBAN);
						// On a ban the scene change waits until Close is pressed, after the click
						// sound.
						callback = on_accept_go_to_title;
						break;
					case ForceDisconnectReasonType.MAINTENANCE:
						title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.TitleStartMaintenance);
						massage = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.MessageStartMaintenance);
						callback = play_se;
						// For maintenance the scene change starts at once, before the dialog is
						// answered, and Close then only plays the click sound.
						on_accept_go_to_title_no_se();
						break;
				}

				DialogBoxParameter param = new DialogBoxParameter(title, massage);
				param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), callback, true);
				SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(param);
				break;

			case NewsEvent.NewsType.DUAL_AUTH:
				string dual_title = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.DualLoginTitle);
				string dual_message = Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.DualLoginMessage);
				DialogBoxParameter dual_param = new DialogBoxParameter(dual_title, dual_message);

				// Duplicate login takes the same path as a ban: Close plays the sound and forces
				// the scene change.
				dual_param.AddButtonParameter(Singleton<TextDataManager>.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Close), on_accept_go_to_title, true);
				SingletonMonoBehaviour<ErrorDialogManager>.Instance.CreateDialogBox(dual_param);
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Sound first, then the scene change; the maintenance case uses these two halves separately.
	/// </summary>
	private void on_accept_go_to_title()
	{
		play_se();
		on_accept_go_to_title_no_se();
	}

	private void play_se()
	{
		// クリック音
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShotSE(SoundManager.SE_SYS_ENTER1);
	}

	private void on_accept_go_to_title_no_se()
	{
		SingletonMonoBehaviour<SceneManager>.Instance.DiscconectSceneChange(SceneManager.ChangeType.Force, null);
	}
}
