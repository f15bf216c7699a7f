/*
 * Routing effect resolved by the id "Example.UnderlineEffect"; platform code must register that
 * group and name.
 */
using Xamarin.Forms;

namespace Melvavel.Effects
{
    public class UnderlineEffect : RoutingEffect
    {
        public const string EffectNamespace = "Example";

        public UnderlineEffect() : base(string.Format("{0}.{1}", EffectNamespace, nameof(UnderlineEffect)))
        {

        }
    }
}
