namespace Melvavel.Renderers
{
    /// <summary>
    /// Entry that carries a return-key choice as a bindable property. The default is Done and the
    /// binding mode is OneWay.
    /// </summary>
    public class EntryExt : Xamarin.Forms.Entry
    {
        public EntryExt()
        {
        }

        /// <summary>
        /// Registered name of ReturnKeyTypeProperty. Changing this string renames the bindable
        /// property.
        /// </summary>
        public const string ReturnKeyPropertyName = "ReturnKeyType";

        /// <summary>
        ///     The <see cref="Xamarin.Forms.BindableProperty" /> for the <see cref="ReturnKeyType" /> property.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty ReturnKeyTypeProperty = Xamarin.Forms.BindableProperty.Create(ReturnKeyPropertyName, typeof(ReturnKeyTypes),
                                                                        typeof(EntryExt), ReturnKeyTypes.Done, Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        ///     Gets the the <see cref="ReturnKeyTypes" />.
        /// </summary>
        /// <value>
        ///     The type of the return key that is or is to be displayed.
        /// </value>
        public ReturnKeyTypes ReturnKeyType
        {
            get { return (ReturnKeyTypes)GetValue(ReturnKeyTypeProperty); }
            // By default BindableObject.SetValue raises no change when the value equals the
            // current one.
            set { SetValue(ReturnKeyTypeProperty, value); }
        }
    }
}
