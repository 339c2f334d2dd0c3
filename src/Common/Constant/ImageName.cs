namespace LANVETEC.Common.Constant
{
    /// <summary>
    /// Image paths of the menu sections' arrows: up while a section is open, down while closed.
    /// </summary>
    public static class ImageName
    {
        public const string UpArrow = "/Resources/Images/up_arrow.png";
        public const string DownArrow = "/Resources/Images/down_arrow.png";
    }
}
