using UnityEngine.Playables;
using Cinemachine;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// A PlayableBehaviour that is used to control a CinemachineVirtualCamera.
    /// This will enable a linked CinemachineVirtualCamera when the behaviour is active
    /// </summary>
    sealed internal class CinemachineShotPlayable : PlayableBehaviour
    {
        /// <summary>
        /// The target virtual camera
        /// </summary>
        public CinemachineVirtualCameraBase VirtualCamera;
    }
}
