/*
 * Builds display text for feed messages: an id selects a format template from a fixed table, and a
 * comma-separated argument string fills its numbered placeholders. Arguments written as
 * prefix$number are converted first, cor through the card quality color lookup and job through the
 * guild job name lookup, before string.Format runs.
 */
using System;
using System.Collections.Generic;

public class MovementHelper
{
	/// <summary>
	/// Templates keyed by message id; {n} takes the n-th comma-separated argument, and the
	/// bracketed hex codes closed by [-] are NGUI color markup. Templates use up to seven
	/// arguments, {0} to {6}.
	/// </summary>
	private static Dictionary<int, string> InfoList = new Dictionary<int, string>
	{
		{
			10000,
			"[00FF00]{0}[-]一跃成为万众瞩目的明星，从此光芒四射，笑傲江湖！"
		},
		{
			10001,
			"明星[00FF00]{0}[-]将星级提升至[00FFFF]{1}[-]级！"
		},
		{
			10002,
			"明星[00FF00]{0}[-]在{1}界明星战中拔得头筹，取得本区第[00FFFF]{2}[-]名的好成绩！"
		},
		{
			10003,
			"明星[00FF00]{0}[-]在{1}界明星战中名列三甲，取得本区第[00FFFF]{2}[-]名的好成绩！"
		},
		{
			10004,
			"明星[00FF00]{0}[-]在{1}界明星战中战绩斐然，取得本区第[00FFFF]{2}[-]名的好成绩！"
		},
		{
			10005,
			"明星[00FF00]{0}[-]在{1}界明星战中表现平平，名落孙山，还望再接再厉。"
		},
		{
			10006,
			"明星[00FF00]{0}[-]在仙斗场越战越勇，排名迅速上升至[00FFFF]{1}[-]，风头一时无两！"
		},
		{
			10007,
			"明星[00FF00]{0}[-]在仙斗场异军突起，排名一跃上升至[00FFFF]{1}[-]，风头一时无两！"
		},
		{
			10008,
			"明星[00FF00]{0}[-]在仙斗场大杀四方，跻身三甲，排名上升至本区第[00FFFF]{1}[-]名，拔得探花头衔！"
		},
		{
			10009,
			"明星[00FF00]{0}[-]在仙斗场大杀四方，跻身三甲，排名上升至本区第[00FFFF]{1}[-]名，拔得榜眼头衔！"
		},
		{
			10010,
			"明星[00FF00]{0}[-]在仙斗场大杀四方，跻身三甲，排名上升至本区第[00FFFF]{1}[-]名，拔得状元头衔！"
		},
		{
			10011,
			"明星[00FF00]{0}[-]完成充值，晋升成为[00FFFF]{1}[-]会员，享受更多特权！"
		},
		{
			10012,
			"明星[00FF00]{0}[-]在天官赐福中获得紫色神将[FF00FF]{1}[-]，真是鸿运当头！"
		},
		{
			10013,
			"明星[00FF00]{0}[-]上传了新的头像，真是与众不同，独领风骚！"
		},
		{
			10014,
			"明星[00FF00]{0}[-]成功的研究出奇术——{1}，所有粉丝均可共享奇术带来的福利。"
		},
		{
			10015,
			"明星[00FF00]{0}[-]成功将{1}提升至[00FFFF]{2}[-]级，全体粉丝将会享受更多的加成福利。"
		},
		{
			20000,
			"[FFFF00]{0}[-][{1}]{2}[-]在仙斗挑战中获得[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20001,
			"[FFFF00]{0}[-][{1}]{2}[-]在仙斗场奖励中领取了[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20002,
			"[FFFF00]{0}[-][{1}]{2}[-]赠送鲜花获得[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20003,
			"[FFFF00]{0}[-][{1}]{2}[-]为明星赞助了[00FF00]{3}[-]银两，获得[00FF00]{4}[-]声望，个人贡献+[00FF00]{5}[-]，明星人气+[00FF00]{6}[-]"
		},
		{
			20004,
			"[FFFF00]{0}[-][{1}]{2}[-]为明星赞助了[00FF00]{3}[-]元宝，获得[00FF00]{4}[-]声望，个人贡献+[00FF00]{5}[-]，明星人气+[00FF00]{6}[-]"
		},
		{
			20005,
			"[FFFF00]{0}[-][{1}]{2}[-]为明星赞助了[00FF00]{3}[-]元宝，获得[00FF00]{4}[-]声望，个人贡献+[00FF00]{5}[-]，明星人气+[00FF00]{6}[-]"
		},
		{
			20006,
			"[FFFF00]{0}[-][{1}]{2}[-]参与挑战了斥候，获得[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20007,
			"[FFFF00]{0}[-][{1}]{2}[-]击杀了斥候，获得[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20008,
			"[FFFF00]{0}[-][{1}]{2}[-]在明星战中获得一场胜利，获得[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		},
		{
			20009,
			"[FFFF00]{0}[-][{1}]{2}[-]获得明星战排名奖励的[00FF00]{3}[-]声望，个人贡献+[00FF00]{4}[-]，明星人气+[00FF00]{5}[-]"
		}
	};

	/// <summary>
	/// Returns an empty string and logs the id and arguments when the id is not in the table.
	/// </summary>
	public static string MakeMovementInfo(int id, string text)
	{
		if (!MovementHelper.InfoList.ContainsKey(id))
		{
			Trace.Log("缺少动态文本,文本ID为:" + id + "  参数内容为:" + text);
			return string.Empty;
		}
		// Commas always split, so an argument cannot itself contain a comma.
		string[] fields = text.Split(new char[]
		{
			','
		});
		string template = MovementHelper.InfoList[id];
		for (int i = 0; i < fields.Length; i++)
		{
			// Example: text "abc,cor$3" gives fields abc and cor$3; the second becomes
			// CardStyle.GetCardColorByQuality(3) while abc is left as is.
			if (fields[i].IndexOf('$') != -1)
			{
				string[] parts = fields[i].Split(new char[]
				{
					'$'
				});
				string prefix;
				if ((prefix = parts[0]) != null)
				{
					if (!(prefix == "cor"))
					{
						if (!(prefix == "job"))
						{
							// Fields with any other prefix stay as written, including the $ part.
							continue;
						}
						// A missing part after $ throws IndexOutOfRangeException and a non-numeric
						// one throws FormatException.
						fields[i] = GuildJobName.GetJobNameNoColor((GuildJobType)int.Parse(parts[1]));
					}
					else
					{
						fields[i] = CardStyle.GetCardColorByQuality(int.Parse(parts[1]));
					}
				}
			}
		}
		// string.Format throws FormatException if the template uses a placeholder index beyond the
		// number of fields; extra fields are ignored.
		return string.Format(template, fields);
	}
}
