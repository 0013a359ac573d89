/*
 * Creates a single S through Activator on the first GetInst call and returns that same object on
 * every later call.
 */
using System;

namespace SELSATIX.Utility
{
    public class SingletonObject <S> where S : new()
    {
        private static S mInstance;

        public static S GetInst()
        {
            if (mInstance == null)
            {
                mInstance = Activator.CreateInstance<S>();
            }
            return mInstance;
        }
    }
}
