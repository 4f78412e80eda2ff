// Stand-in for the Unity engine: lets the plug-in stand-ins (assembly Plugins) use the engine's
// message sender, as the real SDKs do through SendMessage.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Plugins")]
