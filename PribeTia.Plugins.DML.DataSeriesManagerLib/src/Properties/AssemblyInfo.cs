using Midavik.Framework.Common.AppInfo;

// PluginsHlp loads this assembly into the analyst application, where 005's DataManager finds its
// IDataSeriesManager.
[assembly: AppTypeAssembly(ApplicationType.ANALYST)]
