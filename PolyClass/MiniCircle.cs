/*
 * Tests, across a CCR dispatcher, whether the line through point i1 and candidate i2 has every
 * other point of p on one side. The caller sets p, i1, i2, i2_x, i2_y, k, b, prev_sign = 0 and
 * beyond = false, then calls Parallel for each point. Each task, Process, computes a side sign and
 * posts it to ResultPort, where PutResult merges the signs under a lock into prev_sign, with -2
 * meaning there are points on both sides. ParallelInit must run before Parallel, and
 * ParallelDestroy after.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Ccr.Core;
using System.Threading;

namespace PolyClass
{
    public class MiniCircle
    {
        public static List<Point> p;
        public static int i1, i2;
        public static double i2_x, i2_y;

        public static double k, b;
        public static int prev_sign;
        public static bool beyond; //a point on the line lies past the candidate

        public static DispatcherQueue taskQueue;
        public static Dispatcher dispatcher;
        public static void ParallelInit() //Конфигурирование диспетчера
        {
            dispatcher = new Dispatcher();                                                         
            dispatcher.Options = DispatcherOptions.UseHighAccuracyTimerLogic; //Оптимизация
            dispatcher.WorkerThreadCount = Environment.ProcessorCount * 100;
		
            taskQueue = new DispatcherQueue("MainQueue", dispatcher); //Основная очередь задач

            ResultPort = new Port<ToPutResult>();
            // The receiver is persistent, so every message posted to the new ResultPort is handed
            // to PutResult on taskQueue, not just the first one.
            Arbiter.Activate(taskQueue, Arbiter.Receive(true, ResultPort, PutResult)); //Очередь активации задачи получения результата
        }

        public static void ParallelDestroy()
        {
            taskQueue.Dispose();                                                     //Уничтожение всего
            dispatcher.Dispose();                                                    //этого
        }

        /// <summary>
        /// Queues the side test of point j against the current candidate i2.
        /// </summary>
        public static void Parallel(int j)
        {
            // The candidate index is captured now, so the result can later be matched against
            // whatever i2 is current when the task runs.
            taskQueue.Enqueue(new Task<ToParallel>(new ToParallel(j, i2), Process));
        }

        public static  void Process(ToParallel r)
        {
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
            int actual_sign;
            if (prev_sign == -2)
            {
                return;
            }

            // A task queued for an earlier candidate is dropped, since k and b now describe a
            // different line.
            if (r.i2 != i2)
            {
                return;
            }
            // The candidate and the current hull point define the line, so they are not tested
            // against it.
            if (r.i2 == r.j) return;
            if (i1==r.j) return;
            if (double.IsInfinity(k)) //И все-таки хардкодим случай, когда k=+-inf. Ох;
                actual_sign = Math.Sign(i2_x - p[r.j].X);
            else
                actual_sign = Math.Sign(k * p[r.j].X - p[r.j].Y + b);
            // Points lying on the line count toward neither side, but one past the candidate
            // shows that the candidate is not the far end of the edge.
            if (actual_sign == 0)
            {
                // Dot product of (pj - i2) and (i2 - i1); a positive value means pj lies beyond i2
                // as seen from i1. Example: i1=(0,0), i2=(1,1), pj=(2,2) gives 1*1+1*1=2.
                if ((p[r.j].X - i2_x) * (i2_x - p[i1].X) + (p[r.j].Y - i2_y) * (i2_y - p[i1].Y) > 0)
                    ResultPort.Post(new ToPutResult(0, prev_sign, r.i2));
                return;
            }

            ResultPort.Post(new ToPutResult(actual_sign, prev_sign, r.i2));
            
        }

        
        public static void PutResult(ToPutResult r)
        {
            lock (locker)
            {
                if (r.i2 != i2)
                {
                    return;
                }
                if (prev_sign == -2)
                {
                    return;
                    
                }
                // A zero sign is only posted for a collinear point past the candidate.
                if (r.cur_sign == 0)
                {
                    beyond = true;
                    return;
                }
                if (r.cur_sign != prev_sign)
                {
                    if (prev_sign == 0)
                        prev_sign = r.cur_sign;
                    else
                        prev_sign = -2;
                }
            }
        }
        
        public class ToPutResult
        {
            public int cur_sign;
            public int prev_sign;
            public int i2;
            public ToPutResult(int c, int p, int i2_)
            {
                cur_sign = c;
                prev_sign = p;
                i2 = i2_;
            }
        }
        public class ToParallel
        {
            public int j, i2;
            public ToParallel(int j_, int i2_)
            {
                j = j_;
                i2 = i2_;
            }
        }


        /// <summary>
        /// Guards prev_sign and beyond, which receivers running on several worker threads update.
        /// </summary>
        public static object locker = new object();

        public static Port<ToPutResult> ResultPort = new Port<ToPutResult>();
    }
}
