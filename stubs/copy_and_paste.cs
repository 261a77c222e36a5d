// Stand-in for the copy_and_paste clipboard plug-in: the scripts import its namespace and call nothing in it.
// It is compiled with the game's scripts, as a plug-in's source is, since an empty namespace does not cross assemblies.
namespace copy_and_paste {
}
