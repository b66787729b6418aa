// Stand-in for the PlayMaker state-machine plug-in (HutongGames.PlayMaker): FSM variables and the action attributes.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable : ICopied
	{
	}

	public class FsmString : NamedVariable
	{
		public string Value = "";

		public static implicit operator FsmString(string value) => new FsmString { Value = value };
	}

	public class FsmInt : NamedVariable
	{
		public int Value;

		public static implicit operator FsmInt(int value) => new FsmInt { Value = value };
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;

		public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;

		public static implicit operator FsmBool(bool value) => new FsmBool { Value = value };
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;

		public static implicit operator FsmGameObject(GameObject value) => new FsmGameObject { Value = value };
	}

	public class FsmObject : NamedVariable
	{
		public UnityEngine.Object Value;

		public static implicit operator FsmObject(UnityEngine.Object value) => new FsmObject { Value = value };
	}

	public class FsmTexture : NamedVariable
	{
		public Texture Value;

		public static implicit operator FsmTexture(Texture value) => new FsmTexture { Value = value };
	}

	public class FsmMaterial : NamedVariable
	{
		public Material Value;

		public static implicit operator FsmMaterial(Material value) => new FsmMaterial { Value = value };
	}

	public class FsmColor : NamedVariable
	{
		public Color Value;

		public static implicit operator FsmColor(Color value) => new FsmColor { Value = value };
	}

	/// <summary>
	/// Holds only two of PlayMaker's many UIHint values.
	/// </summary>
	public enum UIHint
	{
		Variable,
		Animation
	}

	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	/// <summary>
	/// These attribute constructors drop their arguments, while PlayMaker's attributes keep them as
	/// properties (such as a tooltip's Text) for its editor.
	/// </summary>
	public sealed class CheckForComponentAttribute : Attribute
	{
		public CheckForComponentAttribute(params Type[] types)
		{
		}
	}

	public sealed class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint)
		{
		}
	}

	public sealed class ObjectTypeAttribute : Attribute
	{
		public ObjectTypeAttribute(Type objectType)
		{
		}
	}

	public sealed class ActionSectionAttribute : Attribute
	{
		public ActionSectionAttribute(string name)
		{
		}
	}

	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
		}
	}

	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text)
		{
		}
	}
}
