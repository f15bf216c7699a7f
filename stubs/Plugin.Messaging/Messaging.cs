// Stand-in for Xam.Plugins.Messaging (Plugin.Messaging): CrossMessaging.Current.PhoneDialer. It
// dials through the host's Dialer; with none set, a desktop cannot dial and CanMakePhoneCall is false.
using System;

namespace Plugin.Messaging
{
    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public static class CrossMessaging
    {
        static readonly Lazy<IMessaging> current = new Lazy<IMessaging>(() => new DesktopMessaging());

        public static IMessaging Current => current.Value;

        /// <summary>The host's phone: places a call to the number given.</summary>
        public static Action<string> Dialer { get; set; }
    }

    internal class DesktopMessaging : IMessaging
    {
        public IPhoneCallTask PhoneDialer { get; } = new DesktopPhoneCallTask();
    }

    internal class DesktopPhoneCallTask : IPhoneCallTask
    {
        public bool CanMakePhoneCall => CrossMessaging.Dialer != null;

        public void MakePhoneCall(string number, string name = null)
        {
            if (CrossMessaging.Dialer == null)
                throw new NotSupportedException("This desktop cannot place a phone call; check CanMakePhoneCall first.");
            CrossMessaging.Dialer(number);
        }
    }
}
