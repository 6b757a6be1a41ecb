/*
 * Wraps a List<T> as a collection whose indexer works in one of two modes: plain storage
 * positions, or, when IsSeries is set, a position equal to the host's current bar count minus the
 * index. The ICollection members pass straight through to the list. Writes through the indexer can
 * grow the list, while GetValue and SetValue always use raw positions.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Algo.API;
  

namespace MT.API
{
    public class MT4Array<T> : ICollection<T>
    {
        protected List<T> data = new List<T>();
        /// <summary>
        /// When true, the indexer mirrors indexes against the host's bar count; GetValue and
        /// SetValue ignore it.
        /// </summary>
        private bool isSeries;
        private object root = new object();

        public bool IsSeries
        {
            get
            {
                return isSeries;
            }
            set
            {
                isSeries = value;
            }
        }

        #region ICollection<T> 成员

        public bool IsSynchronized
        {
            get { return true; }
        }

        public int Count
        {
            get
            {
                return data.Count();
            }
        }

        public void CopyTo(T[] array, int index)
        {
            data.CopyTo(array, index);
        }

        public void Add(T item)
        {
            data.Add(item);
        }

        public void Clear()
        {
            data.Clear();
        }

        public bool Contains(T item)
        {
            return data.Contains(item);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            return data.Remove(item);
        }

        public object SyncRoot
        {
            get { return root; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (T item in data)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Series example: with a bar count of 100, this[0] reads storage position 100 and this[3]
        /// reads position 97. A position outside the list throws from List&lt;T&gt;.
        /// </summary>
        public T this[int index]
        {
            get
            {
                T value;
                if (!IsSeries)
                {
                    value = data[index];
                }
                else
                {
                    index = AlgoAPI.GetAPIObject().GetBarCount() - index;
                    value = data[index];
                }
                return value;
            }
            set
            {
                if (!IsSeries)
                {
                    // Assigning at exactly Count appends; a lower index overwrites, and an index
                    // above Count throws.
                    if (index == Count)
                    {
                        data.Add(value);
                    }
                    else
                    {
                        data[index] = value;
                    }
                }
                else
                {
                    index = AlgoAPI.GetAPIObject().GetBarCount() - index;
                    // A mirrored position past the end pads with copies of the value. With Count 5
                    // and position 8, the loop adds entries at 5, 6, 7 and 8, so position 8 ends
                    // up holding the value.
                    if (index > Count)
                    {
                        for (int i = Count; i <= index; i++)
                        {
                            data.Add(value);
                        }
                    }
                    else if (index == Count)
                    {
                        data.Add(value);
                    }
                    else
                    {
                        data[index] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the raw storage position whatever IsSeries says.
        /// </summary>
        public T GetValue(int index)
        {
            return data[index];
        }

        /// <summary>
        /// Same append-or-overwrite rule as the non-series setter, applied to raw positions.
        /// </summary>
        public void SetValue(int index, T value)
        {
            if (index == Count)
            {
                data.Add(value);
            }
            else
            {
                data[index] = value;
            }
        }
    } 
}
