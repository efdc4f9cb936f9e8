namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// Provides functionality to disable and enable map gui control
    /// </summary>
    public interface IMapGuiLocker
    {
        /// <summary>
        /// Disables map interaction 
        /// </summary>
        void Lock();

        /// <summary>
        /// Enables map interaction
        /// </summary>
        void Unlock();
    }
}
