/*
 * Attribute carrying a property name, fixed at construction, plus a dirty flag that any holder can
 * set.
 */
using UnityEngine;

namespace SELSATIX.Utility
{
	public class SetPropertyAttribute : PropertyAttribute
	{
		public SetPropertyAttribute(string name) 
		{
			Name = name;
		}

		public string Name {get; private set;}
		public bool IsDirty {get; set;}
	}
}
