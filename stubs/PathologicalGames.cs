// Stand-in for Path-o-logical Games' namespace (PoolManager etc.): nothing of it is used, only `using PathologicalGames;`.
namespace PathologicalGames { }
