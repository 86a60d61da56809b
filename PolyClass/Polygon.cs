using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows;

namespace PolyClass
{
    public class Polygon
    {
        
        public Polygon()
        {
            
        }

        /// <summary>
        /// Swaps the lowest point (smallest Y) into index 0 so the wrap starts from a vertex that
        /// is surely a corner of the outline. If several points share the lowest Y, the leftmost
        /// one is taken. The list must not be empty.
        /// </summary>
        private void MinimumInPoints(List<Point> p)
        {
            double y = p[0].Y; //Самая нижняя точка
            int   m = 0; //ее индекс

            for (int i = 1; i < p.Count; i++)
            {
                if (y > p[i].Y || y == p[i].Y && p[m].X > p[i].X)
                {
                    m = i;
                    y = p[i].Y;
                }
            }

            Point tmp = p[0];
            p[0] = p[m];
            p[m] = tmp;
        }

        List<Point> hull = new List<Point>(); //Наша оболочка
        private static void FindEqual(List<Point> p)
        {
            // Removes exact coordinate duplicates in place. After a removal j is reset to i, so
            // the scan resumes right after i and no element is skipped when the rest shift left.
            for (int i = 0; i < p.Count-1; i++)
            {
                for (int j = i + 1; j < p.Count; j++) //Если какие-то точки совпадают, то выкидываем их из нашего списка точек, иначе это помешает стабильной и правильной работы
                {                                     //Алгоритма
                    if (p[i].X == p[j].X) 
                        if (p[i].Y == p[j].Y)
                        {
                            p.RemoveAt(j);
                            j = i;
                        }
                }
            }
        }

        /// <summary>
        /// The outline is closed once the last vertex equals the first. At least two entries are
        /// required, so the lone starting point does not count as closed.
        /// </summary>
        private static bool IsEnd(List<Point> hull)
        {
            if (hull.Count < 2) return false;
            return hull[0].Equals(hull.Last());
        }

        /// <summary>
        /// Changes the caller's list by removing its duplicates. With fewer than three distinct
        /// points the returned outline stays empty, because the start point is added only after
        /// this check.
        /// </summary>
        public static Polygon ConvexHull(List<Point> points)
        {
            MiniCircle.ParallelInit();
            FindEqual(points); //Удаляем все совпадающие точки

            MiniCircle.p = new List<Point>(points); //Наше множество точек

            Polygon hull_ = new Polygon();
            if (points.Count < 1)
                return hull_;

            List<Point> hull = hull_.hull;
            hull_.MinimumInPoints(MiniCircle.p);//Самая нижняя точка

            if (points.Count < 3)
                return hull_;

            List<int> visited = new List<int>();
            // visited keeps the indices already taken. The check below starts at k = 1, so index 0,
            // the start, can still be picked again to close the loop.
            visited.Add(0); //Нужно запомнить точку, в которой мы уже побывали, так как будет огромной бедой, если получим точку, в которой мы уже были.
            MiniCircle.i1 = 0; //В методе Parallel используется i1

            int previous = 0;
            hull.Add(MiniCircle.p[0]);


            do //Алгоритм "завёртывания", мы проверяем первоначально, не была ли точка пройдена, и заодно проверяем, кончилась ли оболочка, чтобы не ходить лишний раз в цикл
            {
                for (int j = 0; j < MiniCircle.p.Count; j++)
                {
                    bool seen = false;
                    for (int k = 1; k < visited.Count; k++)
                    {
                        if (visited[k] == j)
                        {
                            seen = true; break;
                        }
                    }
                    if (seen) continue;
                    if (MiniCircle.i1 == j) continue;
                    // Skips the vertex before the current one, so the wrap does not step straight
                    // back.
                    if (previous == j) continue;

                
                    
                    Point p1 = hull.Last();
                    MiniCircle.i2 = j;
                    MiniCircle.i2_x = MiniCircle.p[j].X;
                    MiniCircle.i2_y = MiniCircle.p[j].Y;
                        
                    // This is the slope of the line from the current vertex to candidate j. A
                    // vertical pair gives ±infinity, which the side test handles on its own. NaN
                    // would mean 0/0, and it is replaced by 0.
                    MiniCircle.k = (p1.Y - MiniCircle.i2_y) / (p1.X - MiniCircle.i2_x);
                    if (double.IsNaN(MiniCircle.k)) MiniCircle.k = 0; //Для параллели
                    // This is the intercept, so the line is y = k·x + b through candidate j.
                    MiniCircle.b = MiniCircle.p[j].Y - MiniCircle.k * MiniCircle.p[j].X;
                    // 0 means no side has been seen yet. -2 means points were found on both sides,
                    // and the candidate is rejected.
                    MiniCircle.prev_sign = 0;
                    MiniCircle.beyond = false;

                    for (int q = 0; q < MiniCircle.p.Count; q++)
                    {
                        MiniCircle.Parallel(q);
                        if (MiniCircle.prev_sign == -2)                            
                                break;
                    }
                    while(MiniCircle.taskQueue.Count != 0 && MiniCircle.prev_sign != -2);

                    // The candidate is accepted only if every other point lies on one side of the
                    // line or on it, and no point on the line lies past it, unless all points lie
                    // on the line.
                    if (MiniCircle.prev_sign > -2 && (MiniCircle.prev_sign == 0 || !MiniCircle.beyond))
                    {
                        hull_.hull.Add(MiniCircle.p[j]);
                        visited.Add(j);
                        previous = MiniCircle.i1;
                        MiniCircle.i1 = j;
                        break;
                    }
                }
            } while (!IsEnd(hull));
            MiniCircle.ParallelDestroy();
            return hull_;
        }


        public void Paint(Color pointColor, Color lineColor, DrawingContext d)
        {
            // The red part is 240 − R cast to byte, and it wraps for R above 240. For example, R =
            // 250 gives −10, which becomes 246.
            var c = Color.FromArgb(255, (byte)(240 - pointColor.R), pointColor.G, pointColor.B);
            Pen p = new Pen(new SolidColorBrush(c), 1);
            Brush b = Brushes.Silver;
            
            for (int i=0; i<hull.Count-1; i++)
            {
                d.DrawEllipse(b, p, hull[i], 2, 2);
                // The line width grows from 1 toward 4 along the outline, which shows the order of
                // travel. With 5 entries the first edge is 1 and the last is 2.8.
                Pen line = new Pen(new SolidColorBrush(lineColor), 1 + 3.0*i / hull.Count);
                d.DrawLine(line, hull[i], hull[i+1]);
            }
            if (hull.Count > 0)
                d.DrawEllipse(b, p, hull.Last(), 2, 2);
        }
    }
}
