using System;

namespace SyroLio.Core
{
    // A pair of handlers for the end of an asynchronous operation: result on success, fault on failure.
    public class Responder<T>
    {
        private readonly Action<T> _result;
        private readonly Action<T> _fault;

        public Responder(Action<T> result)
            : this(result, null)
        {
        }

        public Responder(Action<T> result, Action<T> fault)
        {
            _result = result;
            _fault = fault;
        }

        public void Result(T data)
        {
            if (_result != null)
            {
                _result(data);
            }
        }

        public void Fault(T data)
        {
            if (_fault != null)
            {
                _fault(data);
            }
        }
    }
}
