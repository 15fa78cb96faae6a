// Stand-in for Zenject: project and scene contexts that build the containers and inject objects before they wake.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    /// <summary>Made once from the "ProjectContext" prefab in Resources (empty when there is none); kept across scenes.</summary>
    public class ProjectContext : MonoBehaviour
    {
        private static ProjectContext _instance;

        static ProjectContext()
        {
            Engine.Resetting += () =>
            {
                _instance = null;
                PendingBindings = null;
            };
        }

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null)
                {
                    Create();
                }
                return _instance;
            }
        }

        public DiContainer Container { get; private set; }

        /// <summary>Extra bindings from ZenjectSceneLoader for the next scene container.</summary>
        internal static Action<DiContainer> PendingBindings { get; set; }

        private static void Create()
        {
            DiContainer container = new DiContainer();
            container.Bind<ZenjectSceneLoader>().AsSingle();
            GameObject prefab = Resources.Load<GameObject>("ProjectContext");
            using (Engine.HoldAwake())
            {
                GameObject root = prefab != null ? Instantiate(prefab) : new GameObject();
                root.name = "ProjectContext";
                DontDestroyOnLoad(root);
                _instance = root.GetComponent<ProjectContext>();
                if (_instance == null)
                {
                    _instance = root.AddComponent<ProjectContext>();
                }
                _instance.Container = container;
                MonoBehaviour[] behaviours = root.GetComponentsInChildren<MonoBehaviour>(true);
                container.Install(behaviours.OfType<MonoInstaller>());
                foreach (MonoBehaviour behaviour in behaviours.Where(b => !(b is MonoInstaller) && !(b is ProjectContext)))
                {
                    container.Inject(behaviour);
                }
            }
            // As Zenject's project kernel does, IInitializables run once the prefab's objects are awake.
            container.InitializeAll();
        }
    }

    /// <summary>Wakes before the other objects of its scene: builds the scene container (parent: the project's),
    /// applies pending extra bindings, ZenjectBindings and installers, injects the scene, then runs IInitializables.</summary>
    [RunFirst]
    public class SceneContext : MonoBehaviour
    {
        [SerializeField]
        private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        public List<MonoInstaller> Installers => _monoInstallers;

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            Container = new DiContainer(ProjectContext.Instance.Container);
            GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
            List<MonoBehaviour> behaviours = roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
                .Where(b => !(b is MonoInstaller) && !(b is SceneContext)).ToList();
            Action<DiContainer> extraBindings = ProjectContext.PendingBindings;
            ProjectContext.PendingBindings = null;
            if (extraBindings != null)
            {
                extraBindings(Container);
            }
            foreach (ZenjectBinding binding in behaviours.OfType<ZenjectBinding>())
            {
                binding.BindTo(Container);
            }
            Container.Install(_monoInstallers);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Container.Inject(behaviour);
            }
            Container.InitializeAll();
        }
    }

    /// <summary>Binds scene components in the scene container: each as its own type, its base classes
    /// (up to Unity's) and its interfaces, with the identifier as id when set.</summary>
    public class ZenjectBinding : MonoBehaviour
    {
        public Component[] _components = new Component[0];

        public string _identifier = "";

        internal void BindTo(DiContainer container)
        {
            object id = string.IsNullOrEmpty(_identifier) ? null : _identifier;
            foreach (Component component in _components.Where(c => c != null))
            {
                Type type = component.GetType();
                for (Type t = type; t != null && (t == type || t.Namespace != "UnityEngine"); t = t.BaseType)
                {
                    container.Bind(t).WithId(id).FromInstance(component);
                }
                foreach (Type contract in type.GetInterfaces())
                {
                    container.Bind(contract).WithId(id).FromInstance(component);
                }
            }
        }
    }

    public class ZenjectSceneLoader
    {
        public void LoadScene(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null)
        {
            ProjectContext.PendingBindings = extraBindings;
            SceneManager.LoadScene(sceneName);
        }
    }
}
