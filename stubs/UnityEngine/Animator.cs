// Stand-in for UnityEngine's Animator, RuntimeAnimatorController and Avatar: the Animator holds the controller and avatar set on it; no animation is evaluated.
namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController controller;
        [SerializeField] private Avatar avatarAsset;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        public Avatar avatar
        {
            get { return avatarAsset; }
            set { avatarAsset = value; }
        }

        // Nothing is bound or sampled here: there is no skeleton to bind and no clip to play.
        public void Rebind() { }

        public void Update(float deltaTime) { }
    }

    public partial class RuntimeAnimatorController : Object
    {
    }

    public partial class Avatar : Object
    {
    }
}
