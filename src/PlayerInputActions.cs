using UnityEngine.InputSystem;

/// <summary>
/// The input actions class the Input System generates from the project's actions asset: a Fighting
/// map with an Attack button.
/// </summary>
public class PlayerInputActions
{
    private readonly InputActionMap m_Fighting;
    private readonly InputAction m_Fighting_Attack;

    public PlayerInputActions()
    {
        m_Fighting = new InputActionMap("Fighting");
        m_Fighting_Attack = m_Fighting.AddAction("Attack", InputActionType.Button);
    }

    public FightingActions Fighting => new FightingActions(this);

    public struct FightingActions
    {
        private PlayerInputActions m_Wrapper;

        public FightingActions(PlayerInputActions wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Attack => m_Wrapper.m_Fighting_Attack;

        public void Enable()
        {
            m_Wrapper.m_Fighting.Enable();
        }

        public void Disable()
        {
            m_Wrapper.m_Fighting.Disable();
        }
    }
}
