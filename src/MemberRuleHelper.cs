/*
 * Grants guild permissions by job, using a fixed table of Rule_Key flag sets built once in the
 * static constructor.
 */
using System.Collections.Generic;

public class MemberRuleHelper
{
	private static Dictionary<GuildJobType, Rule_Key> JobRule;
	public MemberRuleHelper ()
	{

	}

	static MemberRuleHelper ()
	{
		Dictionary<GuildJobType, Rule_Key> _dic = new Dictionary<GuildJobType, Rule_Key>();
		_dic.Add(GuildJobType.None, Rule_Key.None);
		_dic.Add(GuildJobType.Normal, Rule_Key.None);
		_dic.Add(GuildJobType.Assistant, Rule_Key.SendMails | Rule_Key.RemoveMember | Rule_Key.ApplyMember);
		_dic.Add(GuildJobType.Broker, Rule_Key.EditNotice | Rule_Key.SendMails | Rule_Key.RemoveMember | Rule_Key.AppointAssistant | Rule_Key.OpenBoss | Rule_Key.ApplyMember | Rule_Key.ClearAssistant);
		// Star receives Rule_Key.All, so every check passes for it.
		_dic.Add(GuildJobType.Star, Rule_Key.All);
		JobRule = _dic;
	}

	public static Rule_Key GetRule(GuildJobType job)
	{
		// A job missing from the table makes the dictionary indexer throw KeyNotFoundException.
		return JobRule[job];
	}

	public static bool CanDo(GuildJobType job, Rule_Key key)
	{
		// Every bit of key must be granted; for example, Assistant asking SendMails combined with
		// EditNotice returns false.
		return (JobRule[job] & key) == key ? true : false;
	}

	/// <summary>
	/// True if any single key is fully granted; an empty argument list returns false.
	/// </summary>
	public static bool CanDoOR(GuildJobType job, params Rule_Key[] key)
	{
		for (int i = 0; i < key.Length; i++)
		{
			if(CanDo(job, key[i]))
			 return true;
		}
		return false;
	}

}
