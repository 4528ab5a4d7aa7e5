using System.Collections;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Tasks
{
  /// <summary>
  /// The tasks queued on one attachment, run first in, first out on idling.
  /// </summary>
  internal class TasksQueue : IEnumerable<IASTask>
  {
    private readonly Queue<IASTask> _tasks = new Queue<IASTask>();

    internal void Enqueue(IASTask task)
    {
      lock (_tasks)
      {
        _tasks.Enqueue(task);
      }
    }

    /// The next task, left in the queue; null when the queue is empty.
    internal IASTask Peek()
    {
      lock (_tasks)
      {
        return _tasks.Count > 0 ? _tasks.Peek() : null;
      }
    }

    /// The next task, taken from the queue; null when the queue is empty.
    internal IASTask Dequeue()
    {
      lock (_tasks)
      {
        return _tasks.Count > 0 ? _tasks.Dequeue() : null;
      }
    }

    public IEnumerator<IASTask> GetEnumerator()
    {
      lock (_tasks)
      {
        return new List<IASTask>(_tasks).GetEnumerator();
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
