/*
 * Publishes and consumes RabbitMQ messages through a direct exchange bound to a durable queue.
 * RabbitMQHelper builds its ConnectionFactory and exchange/queue names either from
 * XmlConfig/RabbitMQConnConfig.json or from passed option objects. CreateProduce opens a
 * connection and channel for one callback and closes both afterwards. The ProduceMessage overloads
 * use it to declare the topology, publish with the queue name as routing key and wait up to two
 * seconds for broker confirms. CreateConsumer leaves its connection open and hands each delivery
 * to a callback under manual acknowledgement.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.IO;
using System.Text;

namespace Obmevex.Util
{
    /// <summary>
    /// Connection settings; defaults match a local broker when the config omits them. Port defaults
    /// to the client's default AMQP port.
    /// </summary>
    public class RabbitMQConnOptions
    {
        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; } = AmqpTcpEndpoint.UseDefaultPort;
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; } = "guest";
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; } = "guest";
        /// <summary>
        /// 虚拟Host
        /// </summary>
        public string VirtualHost { get; set; } = "/";
        /// <summary>
        /// 连接地址
        /// </summary>
        public string HostName { get; set; } = "localhost";
    }
    /// <summary>
    /// Neither RabbitMQHelper constructor copies XDL_ExchangeName, XDL_QueueName or UnusualLatency;
    /// only ExchangeName and QueueName reach the helper.
    /// </summary>
    public class RabbitMQOptions
    {
        /// <summary>
        /// 交互器名称
        /// </summary>
        public string ExchangeName { get; set; }
        /// <summary>
        /// 队列名称
        /// </summary>
        public string QueueName { get; set; }
        /// <summary>
        /// 交互器名称
        /// </summary>
        public string XDL_ExchangeName { get; set; }
        /// <summary>
        /// 队列名称
        /// </summary>
        public string XDL_QueueName { get; set; }
        /// <summary>
        /// 最大延迟(毫秒)
        /// </summary>
        public int UnusualLatency { get; set; }
    }

    /// <summary>
    /// Payload that ProduceMessage(CustomerData) serialises to JSON before publishing.
    /// </summary>
    public class CustomerData
    {
        public string CustomerId { get; set; }
        public string ShopperId { get; set; }
        public string DataValue { get; set; }
        public int DicId { get; set; }
        public long ViewTime { get; set; }
    }

    public class RabbitMQHelper
    {
        private readonly ConnectionFactory connectionFactory;
        private RabbitMQOptions rabbitMQOptions;
        /// <summary>
        /// 构造函数
        /// </summary>
        public RabbitMQHelper()
        {
            //从JSON文件中获取RabbitMQ配置信息
            using (StreamReader file = File.OpenText(AppDomain.CurrentDomain.BaseDirectory + "/XmlConfig/RabbitMQConnConfig.json"))
            {
                // Both option types are read from the same RabbitMQConfig object, so connection
                // and naming keys sit together. Connection keys that are absent keep the
                // RabbitMQConnOptions defaults; a missing file throws from File.OpenText.
                JObject RabbitMQConfig = (JObject)JToken.ReadFrom(new JsonTextReader(file));
                // Both fields are still null inside the constructor, so these checks always pass.
                if (connectionFactory == null)
                {
                    RabbitMQConnOptions options = RabbitMQConfig["RabbitMQConfig"].ToObject<RabbitMQConnOptions>();
                    connectionFactory = new ConnectionFactory
                    {
                        Port = options.Port,
                        UserName = options.UserName,
                        Password = options.Password,
                        VirtualHost = options.VirtualHost,
                        HostName = options.HostName
                    };
                }
                if (rabbitMQOptions == null)
                {
                    RabbitMQOptions mQOptions = RabbitMQConfig["RabbitMQConfig"].ToObject<RabbitMQOptions>();
                    rabbitMQOptions = new RabbitMQOptions
                    {
                        ExchangeName = mQOptions.ExchangeName,
                        QueueName = mQOptions.QueueName
                    };
                }

            }
        }

        /// <summary>
        /// 连接对象实例化
        /// </summary>
        public RabbitMQHelper(RabbitMQConnOptions options, RabbitMQOptions mQOptions)
        {
            // Values are copied out of the option objects, so later changes to them do not reach
            // this helper.
            connectionFactory = new ConnectionFactory
            {
                Port = options.Port,
                UserName = options.UserName,
                Password = options.Password,
                VirtualHost = options.VirtualHost,
                HostName = options.HostName
            };
            rabbitMQOptions = new RabbitMQOptions
            {
                ExchangeName = mQOptions.ExchangeName,
                QueueName = mQOptions.QueueName
            };
        }

        /// <summary>
        /// 生产者
        /// </summary>
        /// <param name="callback">回调</param>
        /// <param name="errorCallback">错误回调</param>
        public void CreateProduce(Action<IModel> callback, Action<IModel, Exception> errorCallback = null)
        {
            try
            {
                // A new connection is opened per call and disposed with its channel when the
                // callback returns. Exceptions inside the callback go to errorCallback, or are
                // dropped when it is null; connection failures propagate.
                using (IConnection conn = connectionFactory.CreateConnection())
                {
                    using (IModel ch = conn.CreateModel())
                    {
                        try
                        {
                            callback(ch);
                        }
                        catch (Exception ex)
                        {
                            if (errorCallback != null)
                            {
                                errorCallback(ch, ex);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 消费者
        /// </summary>
        /// <param name="exchangeName">交互器</param>
        /// <param name="queueName">队列</param>
        /// <param name="callback">回调</param>
        /// <param name="errorCallback">错误回调</param>
        public void CreateConsumer(string exchangeName, string queueName, string routingKey, Action<IModel, BasicDeliverEventArgs> callback, Action<IModel, BasicDeliverEventArgs, Exception> errorCallback = null)
        {
            // Connection and channel are deliberately not disposed; they must stay open for
            // deliveries to keep arriving.
            var connection = connectionFactory.CreateConnection();
            var channel = connection.CreateModel();
            // Same flags as ProduceMessage: a non-durable, non-auto-delete direct exchange and a
            // durable, non-exclusive, non-auto-delete queue. Redeclaring either with different
            // flags makes the broker close the channel.
            channel.ExchangeDeclare(exchangeName, ExchangeType.Direct, false, false);
            channel.QueueDeclare(queueName, true, false, false);
            channel.QueueBind(queueName, exchangeName, routingKey);
            var consumer = new EventingBasicConsumer(channel);
            consumer.Received += (ch, ea) =>
            {
                try
                {
                    // The callback gets the channel so it can ack or nack ea.DeliveryTag; with
                    // autoAck false, an unacknowledged message stays unacked until the channel
                    // closes.
                    callback(channel, ea);
                }
                catch (Exception ex)
                {
                    // With no errorCallback the exception is dropped and the message stays
                    // unacknowledged.
                    errorCallback?.Invoke(channel, ea, ex);
                }
            };
            // autoAck is false, so every message must be acknowledged by the callback code.
            channel.BasicConsume(queueName, false, consumer);
        }

        /// <summary>
        /// 生产者
        /// </summary>
        public void ProduceMessage(CustomerData data)
        {
            CreateProduce(ch =>
            {
                // The queue name serves as both binding key and routing key; on a direct exchange,
                // that match is what routes the publish into the queue.
                ch.ExchangeDeclare(rabbitMQOptions.ExchangeName, ExchangeType.Direct, false, false);
                ch.QueueDeclare(rabbitMQOptions.QueueName, true, false, false);
                ch.QueueBind(rabbitMQOptions.QueueName, rabbitMQOptions.ExchangeName, rabbitMQOptions.QueueName);
                //消息确认模式使用
                ch.ConfirmSelect();
                string msg = data.ToJson();
                ch.BasicPublish(rabbitMQOptions.ExchangeName, rabbitMQOptions.QueueName, null, Encoding.UTF8.GetBytes(msg));
                // A false result means the broker did not positively confirm the publish within
                // two seconds; the message is only logged, not resent.
                if (!ch.WaitForConfirms(TimeSpan.FromSeconds(2)))
                {
                    Utils.WriteLog("ProduceMessage;消息发布失败, Data: " + msg, true);
                }
            }, (ch, ex) =>
            {
                //记录发布失败日志
                Utils.WriteLog("ProduceMessage;ErrMsg: " + ex.Message, true);
            });
        }

        /// <summary>
        /// 生产者
        /// </summary>
        public void ProduceMessage(string msg)
        {
            // Same declare, confirm and publish steps as the CustomerData overload, with msg sent
            // as given in UTF-8.
            CreateProduce(ch =>
            {
                ch.ExchangeDeclare(rabbitMQOptions.ExchangeName, ExchangeType.Direct, false, false);
                ch.QueueDeclare(rabbitMQOptions.QueueName, true, false, false);
                ch.QueueBind(rabbitMQOptions.QueueName, rabbitMQOptions.ExchangeName, rabbitMQOptions.QueueName);
                //消息确认模式使用
                ch.ConfirmSelect();
                ch.BasicPublish(rabbitMQOptions.ExchangeName, rabbitMQOptions.QueueName, null, Encoding.UTF8.GetBytes(msg));
                if (!ch.WaitForConfirms(TimeSpan.FromSeconds(2)))
                {
                    Utils.WriteLog("ProduceMessage;消息发布失败, Data: " + msg, true);
                }
            }, (ch, ex) =>
            {
                //记录发布失败日志
                Utils.WriteLog("ProduceMessage;ErrMsg: " + ex.Message, true);
            });
        }
    }
}
