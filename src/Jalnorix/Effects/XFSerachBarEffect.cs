/*
 * Attaches the platform effect registered under "Control3.SearchBarEffect" to Xamarin.Forms
 * elements.
 */
using Xamarin.Forms;


namespace Jalnorix.Effects
{
    public class XFSerachBarEffect : RoutingEffect
    {
		public XFSerachBarEffect() : base("Control3.SearchBarEffect")
        {
            
        }
    }
}
