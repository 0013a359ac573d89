/*
 * Gives static access to the most recently awakened component of type S; the stored instance stays
 * null until some Awake runs, and every later Awake overwrites it.
 */
using UnityEngine;

namespace SELSATIX.Utility
{
    public class SingletonBehaviour<S> : MonoBehaviour where S : MonoBehaviour
    {
        private static S mInstance;

        public SingletonBehaviour()
        {
        }

        public static S GetInst()
        {
            return mInstance;
        }

        public static S GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Subclasses that override Awake must call this base version, or they are never
        /// registered.
        /// </summary>
        public virtual void Awake()
        {
            // If this component is not an S, the cast stores null.
            mInstance = this as S;
        }
    }
}
