// Stand-in for the behaviour tree kit (BehaviorDesigner.Runtime, .Tasks): shared variables, tasks
// and BehaviorTree, a component that runs the tasks added to it by code (AddTask) as a sequence:
// each time it is enabled, its next frame awakes the tasks not awoken yet and starts a run; each
// frame updates the current task; a success moves on to the next task, a failure or the last
// success ends the run.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable<T>
    {
        public T Value { get; set; }
        /// <summary>True when the variable is set to none.</summary>
        public bool IsNone { get; set; }
        public override string ToString() { return Value == null ? "null" : Value.ToString(); }
    }

    public class SharedGameObject : SharedVariable<GameObject> { }
    public class SharedInt : SharedVariable<int> { }
    public class SharedString : SharedVariable<string> { }

    public class BehaviorTree : MonoBehaviour
    {
        readonly List<Task> tasks = new List<Task>();
        readonly HashSet<Task> awokenTasks = new HashSet<Task>();
        int current = -1;
        bool starting;

        public void AddTask(Task task) { tasks.Add(task); }

        void OnEnable() { starting = true; }

        void OnDisable() { starting = false; current = -1; }

        void Update()
        {
            if (starting)
            {
                starting = false;
                foreach (var task in tasks)
                    if (awokenTasks.Add(task)) task.OnAwake();
                current = tasks.Count > 0 ? 0 : -1;
            }
            while (current >= 0)
            {
                var status = tasks[current].OnUpdate();
                if (status == TaskStatus.Running) return;
                current = status == TaskStatus.Success && current + 1 < tasks.Count ? current + 1 : -1;
            }
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Failure, Success, Running }

    public abstract class Task
    {
        public virtual void OnAwake() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
    }

    public abstract class Action : Task { }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute { public TaskCategoryAttribute(string category) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute { public TaskDescriptionAttribute(string description) { } }
}
