// Stand-in for Xam.Plugins.Messaging (Plugin.Messaging): CrossMessaging.Current.PhoneDialer. A
// desktop cannot dial, so CanMakePhoneCall is false.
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
    }

    internal class DesktopMessaging : IMessaging
    {
        public IPhoneCallTask PhoneDialer { get; } = new DesktopPhoneCallTask();
    }

    internal class DesktopPhoneCallTask : IPhoneCallTask
    {
        public bool CanMakePhoneCall => false;

        public void MakePhoneCall(string number, string name = null)
        {
            throw new NotSupportedException("This desktop cannot place a phone call; check CanMakePhoneCall first.");
        }
    }
}
