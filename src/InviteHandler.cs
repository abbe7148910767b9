/*
 * Opens the Android email or SMS composer through EtceteraAndroid, prefilled with the
 * inspector-set texts; the email is passed an empty recipient.
 */
using UnityEngine;

public class InviteHandler : MonoBehaviour
{
	public string mEmailSubject = "Yo bro, MEGATROID!";
	public string mEmailContent = "Two bros playing MEGATROID, typing eachother's names as their first stages";
	public string mSMSContent = "lol play tihs game, is call MEGRATROIDR";

	public void SendEmail()
	{
		EtceteraAndroid.showEmailComposer(string.Empty, mEmailSubject, mEmailContent, false);
	}

	public void SendSMS()
	{
		EtceteraAndroid.showSMSComposer(mSMSContent);
	}
}
