/*
 * Carries the two description texts, the two image references and the page name for one user guide
 * item.
 */
namespace LANVETEC.Model
{
    public class UserGuideItemModel
    {
        public string UserGuideDescription { get; set; }
        public string UserGuideDescriptionSub { get; set; }
        public string MainImage { get; set; }
        public string SubImage { get; set; }
        public string PageName { get; set; }
    }
}
