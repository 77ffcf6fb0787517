/*
 * Opens the device's mail app through a mailto URI. SendEMail percent-escapes the address, subject
 * and body and joins them as query parameters. ContactEMail fills in a fixed inquiry template and
 * passes it to SendEMail; the body ends with device, user ID, app version and OS version details.
 */
using UnityEngine;

/// <summary>
/// iPhoneやAndroid端末のブラウザやメーラーを起動するクラス
/// </summary>
public class OpenURLWrapper
{
    /// <summary>
    /// メーラーを起動します
    /// </summary>
    /// <param name="_emailAddr">起動するメールアドレス</param>
    /// <param name="_subject">件名</param>
    /// <param name="_body">本文</param>
    public static void SendEMail(string _emailAddr, string _subject = "", string _body = "")
    {
        // Each part goes through EscapeDataString so that spaces, line breaks and Japanese text
        // survive as percent codes; for example a space becomes %20 and a newline becomes %0A.
        string MailText = "mailto:" + System.Uri.EscapeDataString(_emailAddr);

        if (_subject != string.Empty)
        {
            // ?subject=
            MailText += ("?subject=" + System.Uri.EscapeDataString(_subject));
        }
        // Whichever parameter comes first opens the query with "?", and a second one joins with
        // "&", so subject "Hi" and body "A B" give mailto:addr?subject=Hi&body=A%20B.
        if (_body != string.Empty)
        {
            if (_subject != string.Empty)
            {
                // &body=
                MailText += ("&body=" + System.Uri.EscapeDataString(_body));
            }
            else
            {
                // ?body=
                MailText += ("?body=" + System.Uri.EscapeDataString(_body));
            }
        }

        DebugCommon.Log("MailText:" + MailText);
        // OpenURL passes the mailto URI to the platform's default mail handler, which opens a
        // draft.
        Application.OpenURL(MailText);
    }

    /// <summary>
    /// 青春エキスプレスのお問い合わせ用のメールアドレスを起動します
    /// </summary>
    public static void ContactEMail()
    {
        string emailAddr = "support@contact-desk.example";
        string subject = "【お問いあわせ】青春エキスプレス";
        // The device, user ID and version values come from method calls made while the body is
        // built, so they reflect the session at the moment ContactEMail runs.
        string body = "【お問いあわせ内容】 本アプリに関するご不明点およびご意見、発生した現象などをご記入ください。" +
            "\n\n\n【発生日時・頻度】 発生した現象の日時をご記入ください。 発生した現象の頻度をご記入ください。" +
            "\n\n\n※※※以下の文章は削除および変更を行わないでください。※※※" + 
            "\nデバイス情報:" + AppData.Doc.GetInfoDevice() +
            "\nユーザーID:" + AppData.Doc.GetInfoUserID() + 
            "\nアプリケーションバージョン:" + AppData.Doc.GetInfoAppVer() + 
            "\nOSバージョン:" + AppData.Doc.GetInfoOsVer() + 
            "\n\n1.ユーザーサポートの対応時間は平日10:00~17:00(土曜、日曜、祝 日、年末年始はお休みいたします)。受付時間は24時間です。" + 
            "\n2.返信は混雑状況や内容によってはお時間を要する場合がございますので、 予めご了承ください。" + 
            "\n3.ドメイン指定などをおこなっている場合、サポートからのメール (@contact-desk.example)を受信できるようにしてください。" + 
            "\n4.画像を添付していただく際は一度のやり取りで1枚まで。画像フォーマットは JPG、PNG、GIFのみです。";

        SendEMail(emailAddr, subject, body);
    }
}
