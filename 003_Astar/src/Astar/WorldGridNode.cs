/*
 * Holds one cell of the grid: its coordinates, world position and flat index, pathfinding costs
 * and parent link, and a walkable flag plus an optional occupied area. Walkable is true only when
 * walkable is set and hasOccupied is not, and FCost is hCost plus gCost. CalculateUnwalkArea marks
 * the cell occupied and records the rectangle it blocks in the x-z plane. UnwalkCenter and
 * UnwalkSize return that rectangle while the cell is occupied and the whole cell otherwise, and
 * Reset clears it. Because the type is a struct, changes take effect only when written back into
 * the grid's node array.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;

namespace Astar
{
    public struct WorldGridNode : IEquatable<WorldGridNode>, IFormattable
    {
        /// <summary>
        /// 网格列索引
        /// </summary>
        public int x;
        /// <summary>
        /// 网格层索引
        /// </summary>
        public int y;
        /// <summary>
        /// 网格行索引
        /// </summary>
        public int z;
        /// <summary>
        /// 世界坐标位置
        /// </summary>
        public float3 position;
        /// <summary>
        /// 节点索引
        /// </summary>
        public int index;
        /// <summary>
        /// 网格节点(实体对象在没被发现时除原点以外的网格节点的父节点，网格节点在原点时没意义)
        /// </summary>
        public int parentNodeIndex;
        /// <summary>
        /// 网格节点到目标节点的距离
        /// </summary>
        public int hCost;
        /// <summary>
        /// 从起始节点到网格节点的距离
        /// </summary>
        public int gCost;
        /// <summary>
        /// 网格尺寸
        /// </summary>
        public float3 size;
        /// <summary>
        /// 是否行走
        /// </summary>
        public bool walkable;
        /// <summary>
        /// 是否占有
        /// </summary>
        public bool hasOccupied;
        /// <summary>
        /// 上移范围
        /// </summary>
        public float unwalkRangeTop;
        /// <summary>
        /// 下移范围
        /// </summary>
        public float unwalkRangeDown;
        /// <summary>
        /// 左移范围
        /// </summary>
        public float unwalkRangeLeft;
        /// <summary>
        /// 右移范围
        /// </summary>
        public float unwalkRangeRight;
        /// <summary>
        /// 障碍区域的中心点
        /// </summary>
        public float3 unwalkCenter;
        /// <summary>
        /// 障碍区域的尺寸
        /// </summary>
        public float3 unwalkSize;

        /// <summary>
        /// 当前节点是否行走
        /// </summary>
        public bool Walkable => !hasOccupied && walkable;
        /// <summary>
        /// 评分
        /// </summary>
        public int FCost => hCost + gCost;
        /// <summary>
        /// 障碍区域的中心点
        /// </summary>
        public float3 UnwalkCenter => hasOccupied ? unwalkCenter : position;
        /// <summary>
        /// 障碍区域的尺寸
        /// </summary>
        public float3 UnwalkSize => hasOccupied ? unwalkSize : size;

        /// <summary>
        /// 计算当前节点在指定范围内的障碍区域
        /// </summary>
        public void CalculateUnwalkArea(float4 range)
        {
            // Starts from the full cell footprint in x and z, half a size on either side of
            // position.
            this.unwalkRangeLeft = this.position.x - size.x * 0.5f;
            this.unwalkRangeRight = this.position.x + size.x * 0.5f;

            this.unwalkRangeDown = this.position.z - size.z * 0.5f;
            this.unwalkRangeTop = this.position.z + size.z * 0.5f;

            // Each edge is pulled in to range (min x, max x, min z, max z) wherever range is
            // tighter. With position x 5 and size 2, the edges 4 and 6 become 4.5 and 6 when
            // range.x is 4.5, giving size 1.5 and centre 5.25.
            if (range.x > this.unwalkRangeLeft)
                this.unwalkRangeLeft = range.x;
            if (range.y < this.unwalkRangeRight)
                this.unwalkRangeRight = range.y;
            if (range.z > this.unwalkRangeDown)
                this.unwalkRangeDown = range.z;
            if (range.w < this.unwalkRangeTop)
                this.unwalkRangeTop = range.w;

            // The y components of size and centre are set to 0; only the x-z rectangle is kept.
            this.unwalkSize = new float3(this.unwalkRangeRight - this.unwalkRangeLeft, 0, this.unwalkRangeTop - this.unwalkRangeDown);
            this.unwalkCenter = new float3(this.unwalkRangeLeft + unwalkSize.x * 0.5f, 0, this.unwalkRangeDown + unwalkSize.z * 0.5f);

            // Setting hasOccupied makes Walkable false and makes UnwalkCenter and UnwalkSize
            // return the values above.
            this.hasOccupied = true;
        }

        /// <summary>
        /// 计算当前节点的障碍区域
        /// </summary>
        public void CalculateUnwalkArea()
        {
            // These bounds reach half a size to each side of position, the one cell of unwalkSize.
            this.unwalkRangeTop = this.position.z + this.size.z * 0.5f;
            this.unwalkRangeDown = this.position.z - this.size.z * 0.5f;
            this.unwalkRangeLeft = this.position.x - this.size.x * 0.5f;
            this.unwalkRangeRight = this.position.x + this.size.x * 0.5f;
            // Centre and size are the cell's own, y included, unlike the range overload.
            this.unwalkCenter = this.position;
            this.unwalkSize = this.size;
            this.hasOccupied = true;
        }

        /// <summary>
        /// 重设当前节点状态（为静态障碍物准备的）
        /// </summary>
        public void Reset()
        {
            // walkable, the costs and the parent are left as they were, so the walkable flag alone
            // decides Walkable again.
            this.hasOccupied = false;
            this.unwalkRangeTop = 0;
            this.unwalkRangeDown = 0;
            this.unwalkRangeLeft = 0;
            this.unwalkRangeRight = 0;
            this.unwalkCenter = 0;
            this.unwalkSize = 0;
        }

        public int3 ToInt3()
        {
            return new int3(x, y, z);
        }

        /// <summary>
        /// 判断两个节点是否相等
        /// </summary>
        public bool Equals(WorldGridNode other)
        {
            // Compares grid coordinates, position, Walkable, parent and costs; size and the
            // occupied area are not part of it.
            return this.x.Equals(other.x) && this.y.Equals(other.y) && this.z.Equals(other.z)
                 && this.position.Equals(other.position) && this.Walkable.Equals(other.Walkable)
                 && this.parentNodeIndex.Equals(other.parentNodeIndex) && this.hCost.Equals(other.hCost)
                 && this.gCost.Equals(other.gCost) && this.FCost.Equals(other.FCost);
        }

        /// <summary>
        /// 判断两个节点在网格中的位置是否相等
        /// </summary>
        public static bool operator ==(WorldGridNode lhs, WorldGridNode rhs)
        {
            // Unlike Equals, == looks only at grid coordinates, so two nodes for the same cell
            // with different costs are == yet not Equals.
            return lhs.x == rhs.x && lhs.y == rhs.y && lhs.z == rhs.z;
        }

        /// <summary>
        /// 判断两个节点在网格中的位置是否不相等
        /// </summary>
        public static bool operator !=(WorldGridNode lhs, WorldGridNode rhs)
        {
            return lhs.x != rhs.x || lhs.y != rhs.y || lhs.z != rhs.z;
        }

        /// <summary>
        /// 返回散列代码
        /// </summary>
        public override int GetHashCode()
        {
            // Mixes the same fields that Equals compares, so equal nodes hash the same;
            // parentNodeIndex is widened to an int3 before hashing.
            return ((((((((unchecked(-952214794 * -1521134295) + x.GetHashCode()) * -1521134295
                   + y.GetHashCode()) * -1521134295
                   + z.GetHashCode()) * -1521134295
                   + EqualityComparer<float3>.Default.GetHashCode(position)) * -1521134295
                   + Walkable.GetHashCode()) * -1521134295
                   + EqualityComparer<int3>.Default.GetHashCode((int3)parentNodeIndex)) * -1521134295
                   + hCost.GetHashCode()) * -1521134295
                   + gCost.GetHashCode()) * -1521134295
                   + FCost.GetHashCode();
        }

        /// <summary>
        /// 判断两个节点是否相等
        /// </summary>
        /// <param name="obj">另一个节点</param>
        public override bool Equals(object obj)
        {
            // Any object that is not a WorldGridNode, null included, is unequal.
            if (!(obj is WorldGridNode worldGridNode))
                return false;

            return this.x == worldGridNode.x && this.y == worldGridNode.y && this.z == worldGridNode.z &&
                this.position.Equals(worldGridNode.position) && this.Walkable == worldGridNode.Walkable &&
                this.parentNodeIndex.Equals(worldGridNode.parentNodeIndex) && this.hCost == worldGridNode.hCost &&
                this.gCost == worldGridNode.gCost && this.FCost == worldGridNode.FCost;
        }

        /// <summary>
        /// 打印出当前节点的文本信息
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // format and formatProvider are ignored; the output is the grid coordinates, for
            // example (1,0,2).
            return string.Format("({0},{1},{2})", this.x, this.y, this.z);
        }

        /// <summary>
        /// 打印出当前节点的文本信息
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0},{1},{2})", x, y, z);
        }
    }
}
