namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// The about box of an application built on <see cref="MainApplicationForm"/>. It is a form;
    /// the backstage Help tab shows it.
    /// </summary>
    public interface IAboutForm
    {
    }
}
