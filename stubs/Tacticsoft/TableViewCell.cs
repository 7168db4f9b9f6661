// Stand-in for Tacticsoft's TableViewCell: a row's view, reused by cells of the same kind (reuseIdentifier, the class name).
using UnityEngine;

namespace Tacticsoft
{
    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier
        {
            get { return GetType().Name; }
        }
    }
}
