// Stand-in for namespaces that the game's files import and use nothing from (GooglePlayGames, SocialGame's state machine, ex2D's namespace).
// An empty namespace is not seen from another assembly, so this file is compiled into the game's assembly, not into Plugins.
namespace GooglePlayGames.BasicApi.SavedGame {}
namespace SocialGame.FiniteStateMachine {}
namespace ex2D {}
