/*
 * The scripts' "using SQLite4Unity3d;" names the SQLite wrapper bundled with the engine; here
 * sqlite-net's types (namespace SQLite) stand behind it.
 */
global using SQLite;

namespace SQLite4Unity3d { }
