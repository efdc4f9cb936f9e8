using Midavik.Framework.Common.AppInfo;

// PluginsHlp loads the panels of this assembly into the analyst application.
[assembly: AppTypeAssembly(ApplicationType.ANALYST)]
