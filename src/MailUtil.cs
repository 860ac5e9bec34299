/*
 * Opens the default mail app through a mailto link with a fixed subject and a prefilled body:
 * blank lines, a caution line, then device model, OS and app version.
 */
using UnityEngine;

public class MailUtil
{
	static readonly string subject = "【お問い合わせ】タイトル";
	static readonly string mailAddress = "app_support@support-mail.example";
	static readonly string caution = "※ これ以降の文章は変更しないでください。";

	public static void Open()
	{
		string escapedSubject = System.Uri.EscapeDataString (subject);

		string deviceName = SystemInfo.deviceModel;
		string body = string.Format("\n\n{0}\n", caution);
		body += string.Format ("Device   : {0}\n", deviceName);
		body += string.Format ("OS       : {0}\n", SystemInfo.operatingSystem);
		body += string.Format ("Version  : {0}\n", UnityEngine.Application.version);

		// Percent-escaping keeps the newlines and spaces intact inside the link.
		string escapedBody = System.Uri.EscapeDataString (body);

		UnityEngine.Application.OpenURL ("mailto:" + mailAddress + "?subject=" + escapedSubject + "&body=" + escapedBody);
	}
}
