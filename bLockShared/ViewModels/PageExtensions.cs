namespace bLockShared.ViewModels
{
    public static class PageExtensions
    {
        /// <summary>
        /// Lets the page's scroll views keep their content out of the screen's unsafe edges (notch, bars).
        /// </summary>
        public static void ApplySafeAreaEdgeToScrollables(this Page page)
        {
            foreach (var scrollView in page.GetVisualTreeDescendants().OfType<ScrollView>())
            {
                scrollView.SafeAreaEdges = new SafeAreaEdges(SafeAreaRegions.Container);
            }
        }
    }
}
