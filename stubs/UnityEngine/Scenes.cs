// Stand-in for Unity's SceneManager and AsyncOperation: scenes are built by the host's registered builders (Engine.RegisterScene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene load: progress climbs to 0.9 over a few frames and waits there until allowSceneActivation.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal override bool KeepWaiting => !isDone;
        internal void Complete() { isDone = true; progress = 1f; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();

        internal static void Clear() => loading.Clear();
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            loading.Add(op);
            return op;
        }

        /// <summary>Each frame: +0.3 progress up to 0.9; then, once activation is allowed, the scene loads.</summary>
        internal static void Tick()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    Engine.LoadScene(op.scene);
                    op.Complete();
                }
            }
        }
    }
}
