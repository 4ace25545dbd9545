namespace bLockShared.Localization
{
    /// <summary>
    /// XAML: {l:Translate Name=Key} or {l:Translate Key} gives the translated text of Key.
    /// </summary>
    [ContentProperty(nameof(Name))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Name { get; set; } = "";

        public string ProvideValue(IServiceProvider serviceProvider) => AppResources.Get(Name);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
