using UnityEngine;
public class treadmillTutTrigger : MonoBehaviour {

public virtual void  Charge ( int amt  ) {
}


//Back to MonoBehaviour
}
