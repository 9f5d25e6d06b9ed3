/*
 * Holds a settable title and text pair, with no behaviour of its own.
 */
namespace Member.Base.Pages.Tutorial
{
    public class TutorialCarouselPageModel
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }
}
