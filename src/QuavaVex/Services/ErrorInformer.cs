/*
 * Gathers error messages, exceptions and message/stack-trace pairs from any thread into three
 * static thread-safe queues; this class only enqueues, so whatever reads the public queues must
 * drain them.
 */
using System;
using System.Collections.Concurrent;

namespace QuavaVex.Services
{
  public static class ErrorInformer
  {
    /// <summary>
    /// Public and mutable, so any reader can dequeue from these directly; nothing here ever removes
    /// items.
    /// </summary>
    public static ConcurrentQueue<string> errors = new ConcurrentQueue<string>();
    public static ConcurrentQueue<Exception> exceptions = new ConcurrentQueue<Exception>();
    public static ConcurrentQueue<(string, string)> stringAndTraces = new ConcurrentQueue<(string, string)>();

    public static void AddErrorMessage(string message)
    {
      errors.Enqueue(message);
    }
    
    public static void AddException(Exception ex)
    {
      exceptions.Enqueue(ex);
    }
    
    public static void AddMessageWithTrace(string message, string stackTrace)
    {
      stringAndTraces.Enqueue((message, stackTrace));
    }
  }
}
