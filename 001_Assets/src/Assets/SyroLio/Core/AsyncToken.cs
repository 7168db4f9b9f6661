using System.Collections.Generic;

namespace SyroLio.Core
{
    public interface IAsyncTokenContainer<T>
    {
        AsyncToken<T> AsyncToken { get; }
    }

    // The promise of an asynchronous operation. It ends once, with a result or a fault; a responder added
    // after the end is called at once.
    public class AsyncToken<T>
    {
        private readonly List<Responder<T>> _responders = new List<Responder<T>>();
        private T _data;

        public bool IsFinished { get; private set; }

        public bool IsSucceeded { get; private set; }

        // Gives the token back (the game keeps it: var command = token.AddResponder(...)).
        public AsyncToken<T> AddResponder(Responder<T> responder)
        {
            if (responder == null)
            {
                return this;
            }

            if (IsFinished)
            {
                Notify(responder);
            }
            else
            {
                _responders.Add(responder);
            }

            return this;
        }

        public void SetResult(T data)
        {
            Finish(data, true);
        }

        public void SetFault(T data)
        {
            Finish(data, false);
        }

        private void Finish(T data, bool success)
        {
            if (IsFinished)
            {
                return;
            }

            IsFinished = true;
            IsSucceeded = success;
            _data = data;

            var responders = _responders.ToArray();
            _responders.Clear();
            foreach (var responder in responders)
            {
                Notify(responder);
            }
        }

        private void Notify(Responder<T> responder)
        {
            if (IsSucceeded)
            {
                responder.Result(_data);
            }
            else
            {
                responder.Fault(_data);
            }
        }
    }

    // Presents the token of a source (e.g. a command's AsyncToken<StateCommand>) as a token of the source's own type.
    public class AsyncTokenAdapter<T1, T2> : AsyncToken<T2> where T2 : T1
    {
        public AsyncTokenAdapter(T2 source)
        {
            ((IAsyncTokenContainer<T1>)source).AsyncToken.AddResponder(new Responder<T1>(r => SetResult(source), f => SetFault(source)));
        }
    }
}
