/*
 * Keeps one shared record of the most recent activity name and when it was marked. The protected
 * constructor and the static instance make LifeSignManager the way outside code reaches it.
 */
using System;

namespace Autodesk.AdvanceSteel.Utils
{
  // Description of LifeSign.
  public class LifeSign
  {
    // Attributes of LifeSign.
    private string m_strActivity;
    private ValueType m_Time;
    private int m_nTimeOut = 30;

    // Constructor - initialization of the parameters
    protected LifeSign()
    {
      DateTime now = DateTime.Now;
      m_Time = now;
    }

    public void Mark(string currentOperation)
    {
      DateTime now = DateTime.Now;
      m_Time = now;
      m_strActivity = currentOperation;
    }

    public static LifeSign LifeSignManager()
    {
      return m_Instance;
    }

    static readonly LifeSign m_Instance = new LifeSign();
  }
}
