/*
 * Declares a MonoBehaviour with a shared static instance field and a RateUs entry point taking an
 * id.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ThirdParty : MonoBehaviour
    {
        public static ThirdParty instance;

        public void RateUs(string id)
        {

        }

    }
}
