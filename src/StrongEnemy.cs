/// <summary>
/// An enemy with a charge; current_Speed is its speed when not charging.
/// </summary>
public class StrongEnemy : Enemy
{
    public float current_Speed;

    public virtual void Charge(bool charge)
    {
        if (m_Anim)
        {
            m_Anim.SetBool("Charge", charge);
            speed = current_Speed;
        }
    }
}
