// Stand-in for the SQLite4Unity3d plug-in's namespace, so that the scripts' `using SQLite4Unity3d;` compiles. Its
// classes are sqlite-net's, and come from the NuGet package sqlite-net-pcl (namespace SQLite).
namespace SQLite4Unity3d { }
