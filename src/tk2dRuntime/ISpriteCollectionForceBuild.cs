using UnityEngine;

namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// The ForceBuild is about to be called.
		/// It will be the last chance to make changes after which point the collection gets committed, and is immutable.
		/// </summary>
		void ForceBuild();
		/// <summary>
		/// Reports whether this object uses the given collection.
		/// </summary>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	}
}
