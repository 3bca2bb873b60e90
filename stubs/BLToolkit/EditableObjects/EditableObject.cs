// Stand-in for BLToolkit.EditableObjects.EditableObject<T>: CreateInstance makes a new T.
using System;

namespace BLToolkit.EditableObjects
{
    public abstract class EditableObject<T> where T : class
    {
        public static T CreateInstance()
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
