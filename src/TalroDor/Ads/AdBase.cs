/*
 * Gives ad components an adIds property read from the scene's AdsManager.
 */
using UnityEngine;

namespace TalroDor.Ads
{
    public class AdBase : MonoBehaviour
    {
        public ADIDS adIds
        {
            get
            {
                return FindObjectOfType<AdsManager>().adIds;
            }
        }
    }
}
