// Stand-in for FormsControls.Base: AnimationPage, a ContentPage that carries the animation to play when it is
// pushed or popped (PageAnimation). There is no renderer here, so the animation is only kept, not played.
using Xamarin.Forms;

namespace FormsControls.Base
{
    public enum AnimationDuration { Short, Medium, Long }
    public enum AnimationSubtype { Default, FromLeft, FromRight, FromTop, FromBottom }

    public interface IPageAnimation
    {
        AnimationDuration Duration { get; set; }
        AnimationSubtype Subtype { get; set; }
    }

    public class SlidePageAnimation : IPageAnimation
    {
        public AnimationDuration Duration { get; set; }
        public AnimationSubtype Subtype { get; set; }
    }

    public class AnimationPage : ContentPage
    {
        public static readonly BindableProperty PageAnimationProperty = BindableProperty.Create(nameof(PageAnimation), typeof(IPageAnimation), typeof(AnimationPage));

        public IPageAnimation PageAnimation { get => (IPageAnimation)GetValue(PageAnimationProperty); set => SetValue(PageAnimationProperty, value); }
    }
}
