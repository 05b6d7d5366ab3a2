/*
 * Lists tasks by passing the call straight to the TaskDO singleton. The constructor only creates
 * the TaskVO held in _vo.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Spring.Context;
using Spring.Context.Support;

namespace TelsaVio.Core.Objects;

public class TaskBO : BaseBO<TaskVO, TaskDO>
{
	#region Fields
	private TaskVO _vo;
	#endregion Fields

	#region Constructors

	/// <summary>
	/// Constructor.
	/// </summary>
	public TaskBO()
	{
		_vo = new TaskVO();
	} 
	#endregion Constructors
	public static List<TaskVO> ListTasks()
    {
		return TaskDO.Instance.ListTasks();
	}
}
