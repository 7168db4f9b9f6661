/*
 * Opens the device's mail client with a prefilled message by building a mailto URL and handing it
 * to Application.OpenURL. SendMailCommandParams carries the recipients, subject and body lines,
 * and SendMailCommand reads it from args[0] when started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SyroLio.Net.Mail
{
    public sealed class SendMailCommandParams
    {
        public readonly List<string> ReceiverList = new List<string>();
        public readonly string Subject;
        public readonly List<string> BodyLines = new List<string>();

        public SendMailCommandParams(List<string> receiverList, string subject, List<string> bodyLines)
        {
            this.ReceiverList.AddRange(receiverList);
            this.BodyLines.AddRange(bodyLines);
            this.Subject = subject;
        }

        public SendMailCommandParams(string receiver, string subject, List<string> bodyLines)
        {
            this.ReceiverList.Add(receiver);
            // Unlike the list overload, this keeps the caller's body list itself instead of
            // copying it, so later changes to that list show up here.
            this.BodyLines = bodyLines;
            this.Subject = subject;
        }
    }

    public sealed class SendMailCommand : Core.StateCommand
    {
        public SendMailCommand()
        {
        }

        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            // args[0] is cast with as, so an argument of the wrong type reaches SendMail as null.
            SendMail(args[0] as SendMailCommandParams);
        }

        private void SendMail(SendMailCommandParams sendMailCommandParams)
        {
            string email = string.Empty;
            // Recipients are joined with commas before escaping, so a and b become "a,b", and the
            // comma is then percent-encoded with the rest.
            for (int i = 0; i < sendMailCommandParams.ReceiverList.Count; i++)
            {
                if (i > 0)
                {
                    email += ",";
                }
                email += sendMailCommandParams.ReceiverList[i];
            }
            email = MyEscapeURL(email);

            string subject = MyEscapeURL(sendMailCommandParams.Subject);

            string body = string.Empty;
            // Every line, including the last, is followed by a newline, which escaping turns into
            // a percent-encoded line break.
            for (int i=0;i<sendMailCommandParams.BodyLines.Count;i++)
            {
                body += sendMailCommandParams.BodyLines[i];
                body += "\n";
            }
            body = MyEscapeURL(body);

            string url = string.Format("mailto:{0}?subject={1}&body={2}", email, subject, body);

            Application.OpenURL(url);
        }

        public static string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

    }
}
