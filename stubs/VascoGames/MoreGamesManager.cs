// Stand-in for the publisher's cross-promotion panel (VascoGames.MoreGames): it only logs that the
// panel was asked for.
using UnityEngine;

namespace VascoGames.MoreGames
{
    public class MoreGamesManager : MonoBehaviour
    {
        public void Show() { Debug.Log("MoreGamesManager: the more-games panel was asked to show"); }
    }
}
