using Midavik.Framework.Common.AppInfo;

// PluginsHlp loads the actions of this assembly into the analyst application.
[assembly: AppTypeAssembly(ApplicationType.ANALYST)]
