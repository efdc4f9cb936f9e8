using Midavik.Framework.Common.AppInfo;

// PluginsHlp loads the actions and panels of this assembly into the analyst application.
[assembly: AppTypeAssembly(ApplicationType.ANALYST)]
