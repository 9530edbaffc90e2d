// A new launch of the app in the same process (the tests launch the game many times): the game's
// static fields go back to what they hold when the program starts. Those values are read from a
// second, throwaway copy of the game's assembly, so that this copy's types still initialise when
// the game first uses them, as on a device. A field whose initialiser asks the game or the engine
// for its value (WorldMapLoader's chapter count, from the game info) keeps what the game computed:
// the same data gives it the same value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;

namespace Player
{
	static class Relaunch
	{
		static bool launched;
		static Dictionary<FieldInfo, object> initial;

		/// <summary>The first launch finds the statics as the program started; each later one puts them
		/// back (read from the throwaway copy when a later launch first needs them).</summary>
		public static void ResetGameStatics()
		{
			if (!launched)
			{
				launched = true;
				return;
			}
			if (initial == null) initial = ReadInitialStatics();
			foreach (KeyValuePair<FieldInfo, object> pair in initial) pair.Key.SetValue(null, Fresh(pair.Value));
		}

		static Dictionary<FieldInfo, object> ReadInitialStatics()
		{
			Assembly game = typeof(Loader).Assembly;
			string folder = Path.GetDirectoryName(game.Location);
			AssemblyLoadContext context = new AssemblyLoadContext("initial statics", true);
			context.Resolving += (c, name) =>
			{
				string file = Path.Combine(folder, name.Name + ".dll");
				return File.Exists(file) ? c.LoadFromAssemblyPath(file) : null;
			};
			Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
			try
			{
				Assembly copy = context.LoadFromAssemblyPath(game.Location);
				foreach (Type t in copy.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					Type real = game.GetType(t.FullName);
					HashSet<string> computed = ComputedFields(t);
					try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); }
					catch (TypeInitializationException) { continue; }
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral || f.IsInitOnly || computed.Contains(f.Name)) continue;
						FieldInfo rf = real.GetField(f.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
						values[rf] = Translate(f.GetValue(null), rf.FieldType);
					}
				}
			}
			finally
			{
				context.Unload();
			}
			return values;
		}

		/// <summary>A value of the throwaway copy as a value of the game's own types.</summary>
		static object Translate(object value, Type type)
		{
			if (value == null) return null;
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value));
			if (value is string || value.GetType().IsPrimitive || value is decimal) return value;
			if (value is IEnumerable)
			{
				if (((IEnumerable)value).Cast<object>().Any()) throw new NotSupportedException("a static collection that starts filled: " + type);
				return type.IsArray ? (object)Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type);
			}
			return Activator.CreateInstance(type, true);
		}

		/// <summary>A fresh copy of a value kept for resets: collections must not carry one launch's items into the next.</summary>
		static object Fresh(object value)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Array) return Array.CreateInstance(value.GetType().GetElementType(), 0);
			return Activator.CreateInstance(value.GetType(), true);
		}

		static Dictionary<short, OpCode> opcodes;

		/// <summary>The static fields whose initialiser calls into the game or the engine stand-in.</summary>
		static HashSet<string> ComputedFields(Type t)
		{
			HashSet<string> computed = new HashSet<string>();
			ConstructorInfo cctor = t.TypeInitializer;
			if (cctor == null) return computed;
			if (opcodes == null)
			{
				opcodes = new Dictionary<short, OpCode>();
				foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					OpCode op = (OpCode)f.GetValue(null);
					opcodes[op.Value] = op;
				}
			}
			byte[] il = cctor.GetMethodBody().GetILAsByteArray();
			bool asks = false;
			for (int i = 0; i < il.Length;)
			{
				short code = il[i] == 0xFE ? (short)(0xFE00 | il[i + 1]) : il[i];
				OpCode op = opcodes[code];
				i += op.Size;
				int token = op.OperandType == OperandType.InlineNone ? 0 : i + 4 <= il.Length ? BitConverter.ToInt32(il, i) : 0;
				if (op == OpCodes.Call || op == OpCodes.Callvirt || op == OpCodes.Newobj)
				{
					MethodBase m = t.Module.ResolveMethod(token);
					string owner = m.DeclaringType.Assembly.GetName().Name;
					if (owner == "Game" || owner == "Stubs") asks = true;
				}
				else if (op == OpCodes.Stsfld)
				{
					FieldInfo f = t.Module.ResolveField(token);
					if (asks) computed.Add(f.Name);
					asks = false;
				}
				i += OperandSize(op, il, i);
			}
			return computed;
		}

		static int OperandSize(OpCode op, byte[] il, int at)
		{
			switch (op.OperandType)
			{
				case OperandType.InlineNone: return 0;
				case OperandType.ShortInlineBrTarget:
				case OperandType.ShortInlineI:
				case OperandType.ShortInlineVar: return 1;
				case OperandType.InlineVar: return 2;
				case OperandType.InlineI8:
				case OperandType.InlineR: return 8;
				case OperandType.InlineSwitch: return 4 + 4 * BitConverter.ToInt32(il, at);
				default: return 4;
			}
		}
	}
}
