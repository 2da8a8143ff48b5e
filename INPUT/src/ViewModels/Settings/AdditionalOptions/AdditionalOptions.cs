using INPUT.Lib;
using INPUT.ViewModels.Nodes;

namespace INPUT.ViewModels.Settings.AdditionalOptions;


internal static class AdditionalOptions
{
	/// <summary>
	/// 노드 타입에 대한 옵션 타입을 등록하는 목록.
	/// </summary>
	private static readonly List<KeyValuePair<Type, Type>> _OptionsByNodeType;


	#region constructor


	static AdditionalOptions()
	{
		_OptionsByNodeType = [];
	}

	/// <summary>
	/// 노드 타입의 옵션 타입을 등록합니다.
	/// </summary>
	private static void Register<TOption, TNode>()
		where TOption : IAdditionalOption
	{
		_OptionsByNodeType.Add(new KeyValuePair<Type, Type>(typeof(TNode), typeof(TOption)));
	}

	#endregion

	/// <summary>
	/// 지정한 노드의 모든 옵션을 제공합니다.
	/// </summary>
	/// <param name="node"> 옵션을 가진 노드 </param>
	/// <returns> 노드의 모든 옵션 </returns>
	public static IEnumerable<IAdditionalOption> Get(INode node)
	{
		ArgumentNullException.ThrowIfNull(node, bvb.pvx(36536));

		Type nodeType = node.GetType();

		// Matching uses IsAssignableFrom, so options registered for a base type or interface also
		// apply to derived nodes; registration order decides the output order.
		foreach (KeyValuePair<Type, Type> pair in _OptionsByNodeType)
		{
			if (!pair.Key.IsAssignableFrom(nodeType))
				continue;

			// A fresh option is resolved per match and loaded from the node before being yielded;
			// resolution happens lazily during enumeration.
			var option = (IAdditionalOption)Locator.GetService(pair.Value);

			option.Load(node);

			yield return option;
		}
	}
}
