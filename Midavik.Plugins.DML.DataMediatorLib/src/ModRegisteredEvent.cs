/*
 * Handler type for DataMediator's module-registered events, raised with the mediator as sender.
 */
namespace Midavik.Plugins.DML.DataMediatorLib
{
    public delegate void ModRegisteredEvent(object sender);
}
