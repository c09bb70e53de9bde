using System.Runtime.CompilerServices;

namespace CANcreate
{
	static class CheckAssembly
	{
		/// <summary>Throws when the renderer's assembly can't be loaded.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void TestXna()
		{
			typeof(Microsoft.Xna.Framework.Graphics.GraphicsDevice).TypeHandle.GetHashCode();
		}
	}
}
